/*
 * File-name masks are sets of wildcard patterns such as "*.jpg" separated by ";". OSMaskBase
 * parses Data into lowercase patterns and token lists, and In tests a file name against them. The
 * system masks hold built-in lists for images, video, audio and all files, and OSMask carries a
 * settable name. MaskFactory keeps the masks, adds the four system masks and selects AllMask. It
 * reports new, edited, selected and deleted masks through OnMaskChange. That callback is static,
 * so every factory and mask raises events through the same delegate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

using FileOrganiser.Classes;

namespace FileOrganiser.Masks
{
    public abstract class OSMaskBase : IMask
    {
        /// <summary>
        /// bNotify stays false while the properties are assigned, so building a mask raises no EDIT
        /// event.
        /// </summary>
        public OSMaskBase(string Nm, string Cd, String Dt, MaskFactory.EType Tp)
        {
            this.bNotify = false;

            this.Name = Nm;
            this.Code = Cd;
            this.Data = Dt;
            this.Type = Tp;

            this.bNotify = true;
        }

        /// <summary>
        /// Gates the EDIT events raised by the Data and Name setters; only the constructor turns it
        /// off.
        /// </summary>
        protected bool bNotify = true;

        public abstract string Name { get; set; }
        public String Code { get; set; }
        public MaskFactory.EType Type { get; set; }

        private String sData = "";
        /// <summary>
        /// Each assignment rebuilds both the pattern list and the token lists, then raises EDIT.
        /// </summary>
        public String Data
        {
            get { return sData; }
            set
            {
                sData = value;

                lsPatterns.Clear();
                // Data must not be null: StringToList returns null for it, and AddRange then
                // throws.
                lsPatterns.AddRange(MaskFactory.StringToList(sData));

                lsSplitPatterns.Clear();

                StringBuilder sb;

                List<String> lsSpecialChars = new List<String>();
                lsSpecialChars.Add("*");
                lsSpecialChars.Add("?");

                // Each '*' and '?' becomes its own token, and literal runs stay whole; "ab*.t?t"
                // gives "ab", "*", ".t", "?", "t".
                foreach (String sPattern in lsPatterns)
                {
                    lsSplitPatterns.Add(new List<String>());

                    sb = new StringBuilder();

                    for (int i = 0; i < sPattern.Length; i++)
                    {
                        if (sPattern[i] == '*' || sPattern[i] == '?')
                        {
                            if (sb.Length > 0)
                            {
                                lsSplitPatterns[lsSplitPatterns.Count - 1].Add(sb.ToString());
                                sb.Length = 0;
                            }

                            lsSplitPatterns[lsSplitPatterns.Count - 1].Add(sPattern[i].ToString());
                        }
                        else
                        {
                            sb.Append(sPattern[i]);
                        }
                    }

                    if (sb.Length > 0)
                    {
                        lsSplitPatterns[lsSplitPatterns.Count - 1].Add(sb.ToString());
                    }

                    // A pattern that produced no tokens is dropped, such as an entry of spaces
                    // that Trim left empty.
                    if (lsSplitPatterns[lsSplitPatterns.Count - 1].Count <= 0)
                    {
                        lsSplitPatterns.RemoveAt(lsSplitPatterns.Count - 1);
                    }
                }

                if (MaskFactory.OnMaskChange != null && bNotify)
                {
                    MaskFactory.OnMaskChange(this, EChange.EDIT);
                }
            }
        }

        /// <summary>
        /// Builds a file-dialog filter such as "Images ( *.jpg, *.png )|*.jpg; *.png". BrowseFolder
        /// shows only the part before "|".
        /// </summary>
        public string Dialog
        {
            get
            {
                if (String.IsNullOrEmpty(Name))
                {
                    return String.Join(", ", lsPatterns.ToArray()) + "|" + String.Join("; ", lsPatterns.ToArray());
                }
                else
                {
                    return Name + " ( " + String.Join(", ", lsPatterns.ToArray()) + " )|" + String.Join("; ", lsPatterns.ToArray());
                }
            }
        }

        public override string ToString()
        {
            if (String.IsNullOrEmpty(Name))
            {
                return sData;
            }
            else
            {
                return Name;
            }
        }

        public abstract object Clone();

        private List<List<String>> lsSplitPatterns = new List<List<String>>();
        private List<String> lsPatterns = new List<String>();
        /// <summary>
        /// Returns the internal list itself; changing it does not rebuild the token lists used by
        /// In.
        /// </summary>
        public List<String> Split
        {
            get { return lsPatterns; }
        }

        /// <summary>
        /// Masks match when their pattern counts are equal and each of this mask's patterns occurs
        /// in the other's. Order, name and type are ignored, so "*.jpg;*.png" equals "*.png;*.jpg".
        /// </summary>
        public bool Equals(IMask other)
        {
            OSMaskBase b = other as OSMaskBase;

            if (b != null)
            {
                if (lsPatterns.Count != b.lsPatterns.Count)
                {
                    return false;
                }

                foreach (String sExt in lsPatterns)
                {
                    if (!b.lsPatterns.Contains(sExt))
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Matches only the file name, ignoring case, and succeeds when any one pattern matches.
        /// </summary>
        public bool In(FileInfo fi)
        {
            string s = fi.Name;
            int startSearch = 0;
            int startMatch = 0;
            int iToken = 0;
            bool beginning = true;
            bool ending = true;

            // Every pattern restarts its scan at the start of the name.
            foreach (List<String> ls in lsSplitPatterns)
            {
                startSearch = 0;
                startMatch = 0;
                iToken = 0;
                beginning = true;
                ending = true;

                foreach (String sToken in ls)
                {
                    if (sToken == "*")
                    {
                        // After a '*', a literal may start anywhere ahead. A '*' as the last token
                        // lets any remainder of the name pass.
                        beginning = false;
                        ending = (iToken == ls.Count - 1) ? false : true;
                    }
                    else if (sToken == "?")
                    {
                        // A '?' skips exactly one character; running past the end is caught only
                        // at the next literal or at the last token.
                        startSearch++;
                    }
                    else
                    {
                        if (startSearch > s.Length)
                        {
                            break;
                        }

                        // A literal that ends the pattern after a '*' has to end the name, so it is
                        // taken at its last place, e.g. ".txt" in "a.txt.txt".
                        startMatch = (!beginning && iToken == ls.Count - 1) ? s.LastIndexOf(sToken, StringComparison.InvariantCultureIgnoreCase) : s.IndexOf(sToken, startSearch, StringComparison.InvariantCultureIgnoreCase);
                        // A literal fails when it is not found (-1) or lies before the current
                        // position. Before any '*', it must also start exactly at the current
                        // position. For "a?c" against "abc": "a" is found at 0, '?' moves the
                        // position to 2, and "c" is found at 2.
                        if (startMatch < startSearch || (beginning && (startMatch != startSearch)))
                        {
                            break;
                        }

                        startSearch = startMatch + sToken.Length;
                    }

                    if (iToken == ls.Count - 1)
                    {
                        // At the last token the match succeeds if the whole name was consumed, or
                        // if the pattern ends in '*' and characters remain. For "*" against
                        // "readme", ending is false and 0 < 6, so it matches.
                        if ((startSearch == s.Length) || (!ending && (startSearch < s.Length)))
                        {
                            return true;
                        }
                    }

                    iToken++;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// System masks have type SYSTEM and an empty stored name. Remove refuses them, and Restore
    /// puts back their built-in list.
    /// </summary>
    public abstract class SystemMask : OSMaskBase
    {
        public SystemMask(String Nm, String Cd, String Dt) : base(Nm, Cd, Dt, MaskFactory.EType.SYSTEM) { }

        public abstract void Restore();
    }

    public class ImageMask : SystemMask
    {
        /// <summary>
        /// Restore assigns this through Data, so it is re-parsed and an EDIT event is raised.
        /// </summary>
        private static String Default = "*.arw;*.bmp;*.cr2;*.crw;*.dng;*.gif;*.jfi;*.jfif;*.jif;*.jpe;*.jpeg;*.jpg;*.kdc;*.mrw;*.nef;*.orf;*.pbm;*.pcx;*.pef;*.pgm;*.png;*.pnm;*.ppm;*.raf;*.raw;*.rw2;*.srf;*.svg;*.svgz;*.tif;*.tiff;*.x3f";

        public ImageMask() : base("", Program.ModeString[Program.EMode.Image], Default) { }

        /// <summary>
        /// Used by Clone to carry over an edited list instead of the default.
        /// </summary>
        public ImageMask(String Dt) : base("", Program.ModeString[Program.EMode.Image], Dt) { }

        public override String Name
        {
            get { return Cultures.Texts.Masks_ImageFiles; }
            // The value is discarded, so the shown name always follows the current language's
            // text.
            set { }
        }

        public override void Restore()
        {
            Data = Default;
        }

        public override object Clone()
        {
            // Copies the current Data, including any edits, under the same type.
            return new ImageMask(Data);
        }
    }

    public class VideoMask : SystemMask
    {
        private static String Default = "*.asf;*.avi;*.divx;*.m2v;*.m4v;*.mkv;*.mp4;*.mpe;*.mpeg;*.mpg;*.mpv2;*.ogv;*.wmv";

        public VideoMask() : base("", Program.ModeString[Program.EMode.Video], Default) { }

        public VideoMask(String Dt) : base("", Program.ModeString[Program.EMode.Video], Dt) { }

        public override String Name
        {
            get { return Cultures.Texts.Masks_VideoFiles; }
            set { }
        }

        public override void Restore()
        {
            Data = Default;
        }

        public override object Clone()
        {
            return new VideoMask(Data);
        }
    }

    public class AudioMask : SystemMask
    {
        private static String Default = "*.aa;*.aac;*.aax;*.aif;*.ape;*.flac;*.m2a;*.m4a;*.m4b;*.m4p;*.mka;*.mp+;*.mp1;*.mp2;*.mp3;*.mpc;*.mpp;*.oga;*.ogg;*.wav;*.wma;*.wv";

        public AudioMask() : base("", Program.ModeString[Program.EMode.Audio], Default) { }

        public AudioMask(String Dt) : base("", Program.ModeString[Program.EMode.Audio], Dt) { }

        public override String Name
        {
            get { return Cultures.Texts.Masks_AudioFiles; }
            set { }
        }

        public override void Restore()
        {
            Data = Default;
        }

        public override object Clone()
        {
            return new AudioMask(Data);
        }
    }

    public class AllMask : SystemMask
    {
        /// <summary>
        /// "*" alone matches every name, including names without a dot.
        /// </summary>
        private static String Default = "*";

        public AllMask() : base("", Program.ModeString[Program.EMode.All], Default) { }

        public AllMask(String Dt) : base("", Program.ModeString[Program.EMode.All], Dt) { }

        public override String Name
        {
            get { return Cultures.Texts.Masks_AllFiles; }
            set { }
        }

        public override void Restore()
        {
            Data = Default;
        }

        public override object Clone()
        {
            return new AllMask(Data);
        }
    }

    /// <summary>
    /// A mask with a stored name; setting Name raises EDIT the same way Data does.
    /// </summary>
    public class OSMask : OSMaskBase
    {
        public OSMask(String Nm, String Cd, String Dt, MaskFactory.EType Tp) : base(Nm, Cd, Dt, Tp) { }

        private String sName = "";
        public override String Name
        {
            get { return sName; }
            set
            {
                sName = value;

                if (MaskFactory.OnMaskChange != null && bNotify)
                {
                    MaskFactory.OnMaskChange(this, EChange.EDIT);
                }
            }
        }

        public override object Clone()
        {
            return new OSMask(Name, Code, Data, Type);
        }
    }

    public class MaskFactory : IEnumerable
    {
        /// <summary>
        /// Splits on MasksSeparator, drops empty entries, then trims and lowercases each one, so "
        /// *.JPG ;;*.png" gives "*.jpg" and "*.png". The ToList and Select calls resolve to the
        /// Extensions helpers.
        /// </summary>
        public static List<String> StringToList(String sExts)
        {
            if (sExts == null)
            {
                return null;
            }

            List<String> ls = sExts.Split(new string[] { MasksSeparator }, StringSplitOptions.RemoveEmptyEntries).ToList();

            return ls.Select(e => e.Trim().ToLowerInvariant());
        }

        /// <summary>
        /// Each field holds whatever Add returned, which is an existing equal mask when there is
        /// one.
        /// </summary>
        public IMask ImageMask;
        public IMask VideoMask;
        public IMask AudioMask;
        public IMask AllMask;

        private IMask iMask;
        /// <summary>
        /// Raises SELECT on every assignment, even when the value is unchanged or not in the list.
        /// </summary>
        public IMask Mask
        {
            get { return iMask; }
            set
            {
                iMask = value;
                if (OnMaskChange != null)
                {
                    OnMaskChange(iMask, EChange.SELECT);
                }
            }
        }

        public MaskFactory()
        {
            ImageMask = Add(new ImageMask(), true);
            VideoMask = Add(new VideoMask(), true);
            AudioMask = Add(new AudioMask(), true);
            AllMask = Add(new AllMask(), true);

            Mask = AllMask;
        }

        private List<IMask> Masks = new List<IMask>();

        public enum EType
        {
            SYSTEM = 0,
            USER = 1,
            TEMP = 2
        }

        /// <summary>
        /// Static, so it is shared by every factory and mask; every caller checks it for null
        /// before raising.
        /// </summary>
        public static OnMaskChangeDelegate OnMaskChange = null;
        public static String MasksSeparator = ";";

        /// <summary>
        /// Characters a mask pattern may not contain; names also forbid '*' and '?'.
        /// </summary>
        public static String InvalidMaskChars = @"\/:""<>|";
        public static String InvalidOSNameChars = @"\/:""<>|*?";

        /// <summary>
        /// With bUnique set, an existing mask with equal patterns is returned and nothing is added
        /// or announced. Callers should keep the returned object.
        /// </summary>
        public IMask Add(IMask mask, bool bUnique)
        {
            if (bUnique)
            {
                for (int i = 0; i < Masks.Count; i++)
                {
                    IMask m = Masks[i];
                    if (mask.Equals(m))
                    {
                        return m;
                    }
                }
            }

            Masks.Add(mask);

            if (OnMaskChange != null)
            {
                OnMaskChange(mask, EChange.NEW);
            }

            return (mask);
        }

        /// <summary>
        /// Matches by reference, not Equals, and never removes SYSTEM masks. Returns false when
        /// nothing was removed.
        /// </summary>
        public bool Remove(IMask mask)
        {
            for (int i = 0; i < Masks.Count; i++)
            {
                if (Masks[i].Type != EType.SYSTEM)
                {
                    if (mask == Masks[i])
                    {
                        Masks.RemoveAt(i);

                        if (OnMaskChange != null)
                        {
                            OnMaskChange(mask, EChange.DELETE);
                        }

                        return (true);
                    }
                }
            }

            return (false);
        }

        /// <summary>
        /// System mask names come from localized texts, so each one is re-announced as EDIT to let
        /// listeners read the new names.
        /// </summary>
        public void OnChangeLanguage()
        {
            if (OnMaskChange != null)
            {
                foreach (IMask im in Masks)
                {
                    if (im.Type == EType.SYSTEM)
                    {
                        OnMaskChange(im, EChange.EDIT);
                    }
                }
            }
        }

        /// <summary>
        /// Enumerates the live list, so adding or removing masks during enumeration makes the
        /// enumerator throw.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return Masks.GetEnumerator();
        }

        public delegate void OnMaskChangeDelegate(IMask mask, EChange e);
    }
}
