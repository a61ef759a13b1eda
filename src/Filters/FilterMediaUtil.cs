/*
 * Turns media enum values into display strings for the media filters. Each method switches on one
 * value and returns a text read from Texts at the time of the call, except GetVersion, whose
 * strings are fixed digits. GetMediaName and GetCompressionLevel always return a string, through a
 * fallback branch. GetVersion, GetChannelMode and GetImageOrientation return null for any value
 * they do not list, so callers must handle null. The methods share no state and can be called in
 * any order.
 */
using FileOrganiser.Cultures;

namespace FileOrganiser.Filters
{
    /// <summary>
    /// Names of the media kinds and readable texts for the TagLib# values the media filters group
    /// by.
    /// </summary>
    public static class FilterMediaUtil
    {
        /// <summary>
        /// GetMediaName names eAudio through its default branch, so any value outside these three,
        /// such as one made by a cast, is also named as audio.
        /// </summary>
        public enum EMedia { eImage, eVideo, eAudio }

        public static string GetMediaName(EMedia eMedia)
        {
            switch (eMedia)
            {
                case EMedia.eImage: return Texts.FiltersTag_Image;
                case EMedia.eVideo: return Texts.FiltersTag_Video;
                default: return Texts.FiltersTag_Audio;
            }
        }

        /// <summary>
        /// Gives the MPEG version as a short number string, e.g. Version25 gives "2.5". These
        /// strings do not come from Texts, so they are the same in every language.
        /// </summary>
        public static string GetVersion(TagLib.Mpeg.Version version)
        {
            switch (version)
            {
                case TagLib.Mpeg.Version.Version1: return "1";
                case TagLib.Mpeg.Version.Version2: return "2";
                case TagLib.Mpeg.Version.Version25: return "2.5";
            }
            // Any version not listed ends here as null, which the caller must check before showing
            // or comparing it.
            return null;
        }

        /// <summary>
        /// Only the four listed modes get a text, and any other mode gives null.
        /// </summary>
        public static string GetChannelMode(TagLib.Mpeg.ChannelMode mode)
        {
            switch (mode)
            {
                case TagLib.Mpeg.ChannelMode.Stereo: return Texts.FiltersTag_CM_Stereo;
                case TagLib.Mpeg.ChannelMode.JointStereo: return Texts.FiltersTag_CM_JointStereo;
                case TagLib.Mpeg.ChannelMode.DualChannel: return Texts.FiltersTag_CM_DualChannel;
                case TagLib.Mpeg.ChannelMode.SingleChannel: return Texts.FiltersTag_CM_SingleChannel;
            }
            return null;
        }

        public static string GetCompressionLevel(TagLib.Ape.CompressionLevel level)
        {
            switch (level)
            {
                case TagLib.Ape.CompressionLevel.Fast: return Texts.FiltersTag_CL_Fast;
                case TagLib.Ape.CompressionLevel.Normal: return Texts.FiltersTag_CL_Normal;
                case TagLib.Ape.CompressionLevel.High: return Texts.FiltersTag_CL_High;
                case TagLib.Ape.CompressionLevel.ExtraHigh: return Texts.FiltersTag_CL_ExtraHigh;
                case TagLib.Ape.CompressionLevel.Insane: return Texts.FiltersTag_CL_Insane;
            }
            // Unlike the other mappers, a level not listed falls back to the text for none rather
            // than null, so the caller always has a string to show.
            return Texts.FiltersTag_CL_None;
        }

        /// <summary>
        /// Null when the image states no orientation.
        /// </summary>
        public static string GetImageOrientation(TagLib.Image.ImageOrientation orientation)
        {
            switch (orientation)
            {
                case TagLib.Image.ImageOrientation.TopLeft: return Texts.FiltersTag_TopLeft;
                case TagLib.Image.ImageOrientation.TopRight: return Texts.FiltersTag_TopRight;
                case TagLib.Image.ImageOrientation.BottomRight: return Texts.FiltersTag_BottomRight;
                case TagLib.Image.ImageOrientation.BottomLeft: return Texts.FiltersTag_BottomLeft;
                case TagLib.Image.ImageOrientation.LeftTop: return Texts.FiltersTag_LeftTop;
                case TagLib.Image.ImageOrientation.RightTop: return Texts.FiltersTag_RightTop;
                case TagLib.Image.ImageOrientation.RightBottom: return Texts.FiltersTag_RightBottom;
                case TagLib.Image.ImageOrientation.LeftBottom: return Texts.FiltersTag_LeftBottom;
            }
            // Any value outside the eight named cases reaches this null.
            return null;
        }
    }
}
