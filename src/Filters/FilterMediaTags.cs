using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

using FileOrganiser.Data;
using FileOrganiser.Cultures;
using FileOrganiser.Formatters;

namespace FileOrganiser.Filters
{
    /// <summary>
    /// Filter that groups files by one metadata tag of a photo, audio or video file. Each instance
    /// is bound to one STag entry from Tags and reads that tag with taglib-sharp.
    /// </summary>
    class FilterMediaTags : IFilter, ICloneable
    {
        /// <summary>
        /// Image tag ids live in 200 to 219, apart from the audio range 1 to 47 and the video range
        /// 100 to 109. Tags keys every entry by this number alone, so the ranges must never
        /// overlap.
        /// </summary>
        enum EImageTag : uint
        {
            esaKeywords = 200, // (200)	Keywords (tips) via the XPKeywords IFD data structure or Photoshop IPTC data in JPEG. Format is an array of of string representations of keywords. This is parsed from a ';' delimited string in the IFD or a nested records in the IPTC data.
            eui_Rating = 201, // (201)	Rating as interpreted from Windows. Format is an unsigned integer from 1-5.
            edt_DateTime = 202, // (202)	Indicates when the image was created. Format is a nullable DateTime in the form YYYY:MM:dd HH:mm:ss.
            eioOrientation = 203,
            esSoftware = 204, // (204)	Indicates what software was used to modify this image. Format is a String in EXIF Format (not in the formal sense).
            ed_Latitude = 205, // (205)	The latitude of this image if there is geo location info on the image (like GPS). Format is a nullable Double.
            ed_Longitude = 206, // (206)	The longitude of this image if there is geo location info on the image (like GPS). Format is a nullable Double.
            ed_Altitude = 207, // (207)	The altitude of this image if there is geo location info on the image (like GPS). Format is a Double.
            ed_ExposureTime = 208, // (208)	The length of time of exposure of this image in Seconds (not including double values). Format is a nullable Double.
            ed_FNumber = 209, // (209)	The F Number of this image representing the amount of light that is allowed on the CCD. Format is a nullable Double.
            eui_ISOSpeedRatings = 210, // (210)	The ISO Speed of the CCD sensor. Format is a nullable unsigned integer.
            ed_FocalLength = 211, // (211)	The digital lens length in mm. Format is a nullable Double.
            eui_FocalLengthIn35mmFilm = 212, // (212)	The film lens length in mm. Format is a nullable unsigned integer.
            esMake = 213, // (213)	The Make of the camera. Format is a String in EXIF Format.
            esModel = 214, // (214)	The Model of the camera. Format is a String in EXIF Format.
            esCreator = 215, // (215)	Indicates who is accredited with the copywrite of this image. Format is a String in EXIF Format (not in the formal sense).
            edt_DateTimeOriginal = 216, // (216)	Indicates when the image was taken. Format is a nullable DateTime in the form YYYY:MM:dd HH:mm:ss.
            edt_DateTimeDigitized = 217, // (217)	Indicates when the image was digitized (scanned). Format is a nullable DateTime in the form YYYY:MM:dd HH:mm:ss.
            esCopyright = 218, // (218)	A String that contains the copywrite information of the image.
            esTitle = 219 // (219) A title for this particular media
        }

        /// <summary>
        /// Audio tag ids 1 to 47. These numbers are the keys of Tags and the values of STag.uiProp,
        /// so changing one breaks the match between a stored filter and its tag.
        /// </summary>
        enum EAudioTag : uint
        {
            esTitle = 1,// (1)	Title of the song. Format is a String.
            esaPerformers = 2,// (2)	Artists (like file's Contributing Artists) Format is an array of of string representations of artists.
            esaPerformersSort = 3,// (3)	Artists sort order (can be null) Format is an array of of string representations of artists.
            esaAlbumArtists = 4,// (4)	AlbumArtist (like file's Contributing Artists but in album order) Format is an array of of string representations of artists.
            esaAlbumArtistsSort = 5,// (5)	AlbumArtist sort order (can be null) Format is an array of of string representations of artists.
            esaComposers = 6,// (6)	Composers Format is an array of of string representations of composers.
            esaComposersSort = 7,// (7)	Composers sort order (can be null) Format is an array of of string representations of composers.
            esAlbum = 8,// (8)	Album Format is a String of the album name.
            esAlbumSort = 9,// (9)	Album Sort order (can be null) Format is a String of the album name for sorting purposes.
            esComment = 10,// (10)	Comment Format is a String of general comments made on this media.
            esaGenres = 11,// (11)	Genres. Format is an array of strings.
            euiYear = 12,// (12)	The year (like album's release year) Format is a nullable unsigned integer.
            euiTrack = 13,// (13)	The track number in this album (when sorting by album order) Format is a nullable unsigned integer.
            euiTrackCount = 14,//(14)	The number of track in this album. Format is a nullable unsigned integer.
            euiDisc = 15,// (15)	The physical CD in this set of CDs. Format is a nullable unsigned integer.
            euiDiscCount = 16,// (16)	The number of CDs in the set. Format is a nullable unsigned integer.
            esLyrics = 17,// (17)	The lyrics from this song. Format is a String.
            esGrouping = 18,// (18)	A categorisation of songs like a club mixview might have. Format is a String.
            euiBeatsPerMinute = 19,// (19)	Beats per minute of this song. Format is a nullable unsigned integer.
            esConductor = 20, // (20)	Who conducted the orchestra. Format is a string.
            esCopyright = 21, // (21)	Who is accredited with the copywrite of this song. Format is a string.
            esMusicBrainzArtistId = 22, // (22)	Music Brainz Artist ID. Format is a string.
            esMusicBrainzReleaseId = 23, // (23)	Music Brainz Release ID. Format is a string.
            esMusicBrainzReleaseArtistId = 24, // (24)	Music Brainz Release Artist ID. Format is a string.
            esMusicBrainzTrackId = 25, // (25)	Music Brainz Track ID. Format is a string.
            esMusicBrainzDiscId = 26, // (26)	Music Brainz Disc ID. Format is a string.
            esMusicIpId = 27, // (27)	Music Ip ID. Format is a string.
            esAmazonId = 28, // (28)	Amazon ID. Format is a string.
            esMusicBrainzReleaseStatus = 29, // (29)	Music Brainz Release Status, example "official", "promotion", "bootleg". Format is a string.
            esMusicBrainzReleaseType = 30,// (30)	Music Brainz Release Type, example "album", "single", "ep". Format is a string.
            esMusicBrainzReleaseCountry = 31,// (31)	Music Brainz Release Country, Format is a string.

            esFirstAlbumArtist = 32,// (32)	First AlbumArtist listed. Format is a String.
            esFirstAlbumArtistSort = 33,// (33)	First AlbumArtist listed Sort order (can be null). Format is a String.
            esFirstPerformer = 34,// (34)	First Performer ('lead' vocalist/singer) listed. Format is a String.
            esFirstPerformerSort = 35,// (35)	First Performer ('lead' vocalist/singer) listed Sort order (can be null). Format is a String.
            esFirstComposerSort = 36,// (36)	First Composer listed Sort order (can be null). Format is a String.
            esFirstComposer = 37,// (37)	First Composer listed. Format is a String.
            esFirstGenre = 38,// (38)	First Genre listed. Format is a String.
            esJoinedAlbumArtists = 39,// (39)	A list of AlbumArtists joined into one string. Format is a String.
            esJoinedPerformers = 40,// (40)	A list of Performers ('lead' vocalist/singer) joined into one string. Format is a String.
            esJoinedPerformersSort = 41,// (41)	A list of Performers ('lead' vocalist/singer) sort order joined into one string (can be null). Format is a String.
            esJoinedComposers = 42,// (42)	A list of Composers joined into one string. Format is a String.
            esJoinedGenres = 43,// (43)	A list of Genres joined into one string. Format is a String.
            ebtVersion = 44, // (44)	Describes metadata version contained in the file.
            ebIsCompilation = 45, // (45)	Indicates whether a file is a compilation. Format is a boolean.
            esasaComments = 46,// (46)	Custom attributes of the file, each entry being the field name and a value. Format is a List<List<string>>.
            esVendorId = 47, // (47)	Vendor ID note this is usually used as a convenient identifier to let the user know the software that the file was created with. Format is a string.

        }
        /// <summary>
        /// Video tag ids 100 to 109. They must stay clear of the image and audio ranges, because
        /// Tags keys on the number without the media type.
        /// </summary>
        enum EVideoTag : uint
        {
            esTitle = 100,
            esaPerformers = 101,
            esComment = 102,
            esaGenres = 103,
            euiYear = 104,
            euiTrack = 105,
            euiTrackCount = 106,
            ebIsCompilation = 107,
            esasaComments = 108,
            esVendorId = 109,
        }

        // PLEASE NOTE NEVER CHANGE THE PROPERTY NUMBERS ALREADY USED OR QUOTES
        public class STag
        {
            /// <summary>
            /// Group label shown under the media category. An empty string puts the tag in the main
            /// list, and Texts.FiltersTag_Group_Advanced puts it in the advanced group.
            /// </summary>
            public string sGroup { get; set; }
            public string sName { get; set; }
            /// <summary>
            /// Numeric tag id cast from EImageTag, EAudioTag or EVideoTag. It is read back through
            /// the enum chosen by eMedia, so the two must belong together.
            /// </summary>
            public uint uiProp { get; set; }
            public FilterMediaUtil.EMedia eMedia { get; set; }
            /// <summary>
            /// Picks the formatter the constructor requests from the formatter factory. Collection
            /// tags use StringCollectionSameLevel and the name and value pairs use
            /// StringDictionary.
            /// </summary>
            public EFormatter eFormatter { get; set; }
        }

        /// <summary>
        /// Builds a new dictionary of every tag on each get, so callers should keep the result
        /// rather than read it in a loop. Localised group names are read from Texts at that moment.
        /// </summary>
        public static Dictionary<uint, STag> Tags
        {
            get
            {
                {
                    List<STag> lstXmpTags = new List<STag>
                    {
                        // All the Image
                        new STag{sGroup = "", sName = "Date Time Taken", uiProp = (uint)EImageTag.edt_DateTime, eMedia = FilterMediaUtil.EMedia.eImage, eFormatter = EFormatter.Date },// The date and time that the picture was taken.
                        new STag{sGroup = "", sName = "Camera Make", uiProp = (uint)EImageTag.esMake, eMedia = FilterMediaUtil.EMedia.eImage, eFormatter = EFormatter.String },// (271)	The manufacturer of the recording equipment.
                        new STag{sGroup = "", sName = "Camera Model", uiProp = (uint)EImageTag.esModel, eMedia = FilterMediaUtil.EMedia.eImage, eFormatter = EFormatter.String },// (272)	The model name or model number of the equipment.
                        new STag{sGroup = "", sName = "Exposure Time", uiProp = (uint)EImageTag.ed_ExposureTime, eMedia = FilterMediaUtil.EMedia.eImage, eFormatter = EFormatter.String },// (33434) Exposure time, given in seconds
                        new STag{sGroup = "", sName = "F Number", uiProp = (uint)EImageTag.ed_FNumber, eMedia = FilterMediaUtil.EMedia.eImage, eFormatter = EFormatter.String },// (33437) The F number
                        new STag{sGroup = "", sName = "ISO Speed Ratings", uiProp = (uint)EImageTag.eui_ISOSpeedRatings, eMedia = FilterMediaUtil.EMedia.eImage, eFormatter = EFormatter.String },// (34855) Indicates the ISO Speed and ISO Latitude of the camera or input device as specified in ISO 12232.
                        new STag{sGroup = "", sName = "Focal Length", uiProp = (uint)EImageTag.ed_FocalLength, eMedia = FilterMediaUtil.EMedia.eImage, eFormatter = EFormatter.String },// (37386) The actual focal length of the lens, in mm.
                        new STag{sGroup = "", sName = "Orientation", uiProp = (uint)EImageTag.eioOrientation, eMedia = FilterMediaUtil.EMedia.eImage, eFormatter = EFormatter.String },// (274)	The image orientation viewed in terms of rows and columns.
                        new STag{sGroup = "", sName = "Title", uiProp = (uint)EImageTag.esTitle, eMedia = FilterMediaUtil.EMedia.eImage, eFormatter = EFormatter.String },// A title for this particular image.

                        // Advanced Image
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Latitude", uiProp = (uint)EImageTag.ed_Latitude, eMedia = FilterMediaUtil.EMedia.eImage, eFormatter = EFormatter.String },// (2)	Indicates the latitude. The latitude is expressed as three RATIONAL values giving the degrees, minutes, and seconds, respectively.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Longitude", uiProp = (uint)EImageTag.ed_Longitude, eMedia = FilterMediaUtil.EMedia.eImage, eFormatter = EFormatter.String },// (4)	Indicates the longitude. The longitude is expressed as three RATIONAL values giving the degrees, minutes, and seconds, respectively.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Altitude", uiProp = (uint)EImageTag.ed_Altitude, eMedia = FilterMediaUtil.EMedia.eImage, eFormatter = EFormatter.String },// (6)	Indicates the altitude based on the reference in GPSAltitudeRef.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Creator", uiProp = (uint)EImageTag.esCreator, eMedia = FilterMediaUtil.EMedia.eImage, eFormatter = EFormatter.String },// (315)	Person who created the image.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Date Time Original", uiProp = (uint)EImageTag.edt_DateTimeOriginal, eMedia = FilterMediaUtil.EMedia.eImage, eFormatter = EFormatter.Date },// (36867) The date and time that the original image data was generated.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Date Time Digitized", uiProp = (uint)EImageTag.edt_DateTimeDigitized, eMedia = FilterMediaUtil.EMedia.eImage, eFormatter = EFormatter.Date },// (36868) Date and time when the image was stored as digital data. 
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = Texts.FiltersTag_TI_Keywords, uiProp = (uint)EImageTag.esaKeywords, eMedia = FilterMediaUtil.EMedia.eImage, eFormatter = EFormatter.StringCollectionSameLevel },// Keywords associated with the image. These keywords can be used for searching and categorizing the image. 
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Copyright", uiProp = (uint)EImageTag.esCopyright, eMedia = FilterMediaUtil.EMedia.eImage, eFormatter = EFormatter.String },// (33432) Copyright information. In this standard the tag is used to indicate both the photographer and editor copyrights. 
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = Texts.FiltersTag_TI_Rating, uiProp = (uint)EImageTag.eui_Rating, eMedia = FilterMediaUtil.EMedia.eImage, eFormatter = EFormatter.String },// Rating as interpreted from Windows.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Software", uiProp = (uint)EImageTag.esSoftware, eMedia = FilterMediaUtil.EMedia.eImage, eFormatter = EFormatter.String },// (305) This tag records the name and version of the software or firmware of the camera or image input device used to generate the image.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Focal Length In 35 mm Film", uiProp = (uint)EImageTag.eui_FocalLengthIn35mmFilm, eMedia = FilterMediaUtil.EMedia.eImage, eFormatter = EFormatter.String },// (41989) Indicates the equivalent focal length assuming a 35mm film camera, in mm.

                        // All the Video
                        new STag{sGroup = "", sName = "Title", uiProp = (uint)EVideoTag.esTitle, eMedia = FilterMediaUtil.EMedia.eVideo, eFormatter = EFormatter.String},
                        new STag{sGroup = "", sName = "Performers", uiProp = (uint)EVideoTag.esaPerformers, eMedia = FilterMediaUtil.EMedia.eVideo, eFormatter = EFormatter.StringCollectionSameLevel},
                        new STag{sGroup = "", sName = "Genres", uiProp = (uint)EVideoTag.esaGenres, eMedia = FilterMediaUtil.EMedia.eVideo, eFormatter = EFormatter.StringCollectionSameLevel},
                        new STag{sGroup = "", sName = "Year", uiProp = (uint)EVideoTag.euiYear, eMedia = FilterMediaUtil.EMedia.eVideo, eFormatter = EFormatter.String},
                        
                        // Advanced Video
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Track", uiProp = (uint)EVideoTag.euiTrack, eMedia = FilterMediaUtil.EMedia.eVideo, eFormatter = EFormatter.String},
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Track Count", uiProp = (uint)EVideoTag.euiTrackCount, eMedia = FilterMediaUtil.EMedia.eVideo, eFormatter = EFormatter.String},
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Is Compilation", uiProp = (uint)EVideoTag.ebIsCompilation, eMedia = FilterMediaUtil.EMedia.eVideo, eFormatter = EFormatter.String},
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Comment", uiProp = (uint)EVideoTag.esComment, eMedia = FilterMediaUtil.EMedia.eVideo, eFormatter = EFormatter.String},
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Comments", uiProp = (uint)EVideoTag.esasaComments, eMedia = FilterMediaUtil.EMedia.eVideo, eFormatter = EFormatter.StringDictionary},
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Vendor Id", uiProp = (uint)EVideoTag.esVendorId, eMedia = FilterMediaUtil.EMedia.eVideo, eFormatter = EFormatter.String},


                        // All the Audio
                        new STag{sGroup = "", sName = "Title", uiProp = (uint)EAudioTag.esTitle, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (1)	Title of the song. Format is a String.
                        new STag{sGroup = "", sName = "Performers", uiProp = (uint)EAudioTag.esaPerformers, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.StringCollectionSameLevel},// (2)	Artists (like file's Contributing Artists) Format is an array of of string representations of artists.
                        new STag{sGroup = "", sName = "Genres", uiProp = (uint)EAudioTag.esaGenres, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.StringCollectionSameLevel},
                        new STag{sGroup = "", sName = "Album Artists", uiProp = (uint)EAudioTag.esaAlbumArtists, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.StringCollectionSameLevel},// (4)	AlbumArtist (like file's Contributing Artists but in album order) Format is an array of of string representations of artists.
                        new STag{sGroup = "", sName = "Composers", uiProp = (uint)EAudioTag.esaComposers, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.StringCollectionSameLevel},// (6)	Composers Format is an array of of string representations of composers.
                        new STag{sGroup = "", sName = "Album", uiProp = (uint)EAudioTag.esAlbum, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (8)	Album Format is a String of the album name.
                        new STag{sGroup = "", sName = "Year", uiProp = (uint)EAudioTag.euiYear, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (12)	The year (like album's release year) Format is a nullable unsigned integer.
                        new STag{sGroup = "", sName = "Track", uiProp = (uint)EAudioTag.euiTrack, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (13)	The track number in this album (when sorting by album order) Format is a nullable unsigned integer.
                        new STag{sGroup = "", sName = "Track Count", uiProp = (uint)EAudioTag.euiTrackCount, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (14)	The number of track in this album. Format is a nullable unsigned integer.
                        new STag{sGroup = "", sName = "Disc", uiProp = (uint)EAudioTag.euiDisc, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (15)	The physical CD in this set of CDs. Format is a nullable unsigned integer.
                        new STag{sGroup = "", sName = "Disc Count", uiProp = (uint)EAudioTag.euiDiscCount, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (16)	The number of CDs in the set. Format is a nullable unsigned integer.

                        // Advanced Audio
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Beats Per Minute", uiProp = (uint)EAudioTag.euiBeatsPerMinute, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (19)	Beats per minute of this song. Format is a nullable unsigned integer.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Lyrics", uiProp = (uint)EAudioTag.esLyrics, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (17)	The lyrics from this song. Format is a String.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Conductor", uiProp = (uint)EAudioTag.esConductor, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (20)	Who conducted the orchestra. Format is a string.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Copyright", uiProp = (uint)EAudioTag.esCopyright, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (21)	Who is accredited with the copywrite of this song. Format is a string.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Music Brainz Release Status", uiProp = (uint)EAudioTag.esMusicBrainzReleaseStatus, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (29)	Music Brainz Release Status, example "official", "promotion", "bootleg". Format is a string.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Music Brainz Release Type", uiProp = (uint)EAudioTag.esMusicBrainzReleaseType, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (30)	Music Brainz Release Type, example "album", "single", "ep". Format is a string.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Music Brainz Release Country", uiProp = (uint)EAudioTag.esMusicBrainzReleaseCountry, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (31)	Music Brainz Release Country, Format is a string.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Music Brainz Artist Id", uiProp = (uint)EAudioTag.esMusicBrainzArtistId, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (22)	Music Brainz Artist ID. Format is a string.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Music Brainz Release Id", uiProp = (uint)EAudioTag.esMusicBrainzReleaseId, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (23)	Music Brainz Release ID. Format is a string.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Music Brainz Release Artist Id", uiProp = (uint)EAudioTag.esMusicBrainzReleaseArtistId, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (24)	Music Brainz Release Artist ID. Format is a string.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Music Brainz Track Id", uiProp = (uint)EAudioTag.esMusicBrainzTrackId, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (25)	Music Brainz Track ID. Format is a string.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Music Brainz Disc Id", uiProp = (uint)EAudioTag.esMusicBrainzDiscId, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (26)	Music Brainz Disc ID. Format is a string.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Music Ip Id", uiProp = (uint)EAudioTag.esMusicIpId, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (27)	Music Ip ID. Format is a string.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Amazon Id", uiProp = (uint)EAudioTag.esAmazonId, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (28)	Amazon ID. Format is a string.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Is Compilation", uiProp = (uint)EAudioTag.ebIsCompilation, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (45)	Indicates whether a file is a compilation. Format is a boolean.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Version", uiProp = (uint)EAudioTag.ebtVersion, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (44)	Describes metadata version contained in the file.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Comment", uiProp = (uint)EAudioTag.esComment, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (10)	Comment Format is a String of general comments made on this media.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Comments", uiProp = (uint)EAudioTag.esasaComments, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.StringDictionary},// (46)	Custom attributes of the file, each entry being the field name and a value.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Vendor Id", uiProp = (uint)EAudioTag.esVendorId, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (47)	Vendor ID note this is usually used as a convenient identifier to let the user know the software that the file was created with. Format is a string.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Grouping", uiProp = (uint)EAudioTag.esGrouping, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (18)	A categorisation of songs like a club mixview might have. Format is a String.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Performers Sort", uiProp = (uint)EAudioTag.esaPerformersSort, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.StringCollectionSameLevel},// (3)	Artists sort order (can be null) Format is an array of of string representations of artists.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "First Performer", uiProp = (uint)EAudioTag.esFirstPerformer, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (34)	First Performer ('lead' vocalist/singer) listed. Format is a String.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "First Performer Sort", uiProp = (uint)EAudioTag.esFirstPerformerSort, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (35)	First Performer ('lead' vocalist/singer) listed Sort order (can be null). Format is a String.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Joined Performers", uiProp = (uint)EAudioTag.esJoinedPerformers, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (40)	A list of Performers ('lead' vocalist/singer) joined into one string. Format is a String.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Joined Performers Sort", uiProp = (uint)EAudioTag.esJoinedPerformersSort, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (41)	A list of Performers ('lead' vocalist/singer) sort order joined into one string (can be null). Format is a String.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "First Genre", uiProp = (uint)EAudioTag.esFirstGenre, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (38)	First Genre listed. Format is a String.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Joined Genres", uiProp = (uint)EAudioTag.esJoinedGenres, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (43)	A list of Genres joined into one string. Format is a String.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Album Artists Sort", uiProp = (uint)EAudioTag.esaAlbumArtistsSort, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.StringCollectionSameLevel},// (5)	AlbumArtist sort order (can be null) Format is an array of of string representations of artists.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "First Album Artist", uiProp = (uint)EAudioTag.esFirstAlbumArtist, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (32)	First AlbumArtist listed. Format is a String.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "First Album Artist Sort", uiProp = (uint)EAudioTag.esFirstAlbumArtistSort, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (33)	First AlbumArtist listed Sort order (can be null). Format is a String.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Joined Album Artists", uiProp = (uint)EAudioTag.esJoinedAlbumArtists, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (39)	A list of AlbumArtists joined into one string. Format is a String.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Composers Sort", uiProp = (uint)EAudioTag.esaComposersSort, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.StringCollectionSameLevel},// (7)	Composers sort order (can be null) Format is an array of of string representations of composers.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "First Composer", uiProp = (uint)EAudioTag.esFirstComposer, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (37)	First Composer listed. Format is a String.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "First Composer Sort", uiProp = (uint)EAudioTag.esFirstComposerSort, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (36)	First Composer listed Sort order (can be null). Format is a String.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Joined Composers", uiProp = (uint)EAudioTag.esJoinedComposers, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (42)	A list of Composers joined into one string. Format is a String.
                        new STag{sGroup = Texts.FiltersTag_Group_Advanced, sName = "Album Sort", uiProp = (uint)EAudioTag.esAlbumSort, eMedia = FilterMediaUtil.EMedia.eAudio, eFormatter = EFormatter.String},// (9)	Album Sort order (can be null) Format is a String of the album name for sorting purposes.
                    };
                    // Keyed by uiProp only, so an image, audio and video tag with the same number
                    // would collide.
                    Dictionary<uint, STag> dicXmpTags = new Dictionary<uint, STag>();
                    foreach (STag sT in lstXmpTags)
                    {
                        // A repeated id shows a warning box on every read of Tags. The later entry
                        // then replaces the earlier one, so only one of the two stays selectable.
                        if (dicXmpTags.ContainsKey(sT.uiProp))
                        {
                            MsgBox.Show("Repeated " + FilterMediaUtil.GetMediaName(sT.eMedia) + " tag " + sT.sName + " " + sT.uiProp, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        dicXmpTags[sT.uiProp] = sT;
                    }
                    return dicXmpTags;
                }
            }
        }
        /// <summary>
        /// Shared by reference. STag is a class, so a clone and its source point at the same entry.
        /// </summary>
        STag sTag;
        public STag Tag 
        { 
            get
            {
                return sTag;
            }
            set
            {
                sTag = value;
            }
        }
        /// <summary>
        /// Null until the constructor asks the factory for it. GetLevels returns null while it is
        /// null.
        /// </summary>
        FileOrganiser.Formatters.IFormatter Formatter = null;
        public FileOrganiser.Formatters.IFormatter GetFormatter()
        {
            return Formatter;
        }

        /// <summary>
        /// The formatter type comes from the tag's eFormatter, so sT must be set before the factory
        /// call. A null sT throws here.
        /// </summary>
        public FilterMediaTags(STag sT)
        {
            sTag = sT;
            Formatter = Program.Config.formatterFactory.GetFormatter(GetFormatterType());
        }
        /// <summary>
        /// The constructor builds a fresh formatter, which is then replaced by a clone of this one
        /// so formatter settings carry over to the copy. The STag itself is not copied.
        /// </summary>
        public object Clone()
        {
            FilterMediaTags fc = new FilterMediaTags(sTag);
            // Throws if Formatter is null, because Clone is called on it directly.
            fc.Formatter = (IFormatter)Formatter.Clone();
            return fc;
        }


        public EFormatter GetFormatterType()
        {
            return sTag.eFormatter;
        }

        /// <summary>
        /// Two levels, media name then group. For main tags the second level is an empty string.
        /// </summary>
        public List<string> GetCategories()
        {
            return new List<string>
            {
                FilterMediaUtil.GetMediaName(sTag.eMedia),
                sTag.sGroup
            };
        }

        /// <summary>
        /// This filter has no icon at either size.
        /// </summary>
        public Image GetImage(bool bSmall)
        {
            return null;
        }
        
        public string GetName()
        {
            return sTag.sName;
        }
        public string GetDescription()
        {
            return FilterMediaUtil.GetMediaName(sTag.eMedia) + " " + sTag.sName + " Tag Filter";
        }

        public bool Initialise()
        {
            return true;
        }

        public bool ShowOwnLevel()
        {
            return false;
        }

        /// <summary>
        /// Opens the file with taglib-sharp and returns the raw tag value, boxed as its own type:
        /// uint, double, DateTime, string, string[], bool or a list of pairs. Any exception, such
        /// as an unreadable or unsupported file, is swallowed and gives null, and so does a tag
        /// that is absent.
        /// </summary>
        public object GetValue(FileInfo fi)
        {
            // Stays null throughout. Every found value is returned directly from its case, so
            // reaching the end means no value.
            Object retout = null;
            try
            {
                TagLib.File file = TagLib.File.Create(fi.FullName);
                // Each media kind reads its own tag in its case below.
                if (file != null)
                {
                    switch(sTag.eMedia)
                    {
                        case FilterMediaUtil.EMedia.eImage:
                            // The cast gives null when the file's tag is not an image tag, and the
                            // method then returns null.
                            TagLib.Image.ImageTag imgTag = file.Tag as TagLib.Image.ImageTag;
                            if (imgTag != null)
                            {
                                switch ((EImageTag)sTag.uiProp)
                                {
                                    // General

                                    // Keywords
                                    case EImageTag.esaKeywords: // (200)	Keywords (tips) via the XPKeywords IFD data structure or Photoshop IPTC data in JPEG. Format is an array of of string representations of keywords. This is parsed from a ';' delimited string in the IFD or a nested records in the IPTC data.
                                        // May be an empty or null array. The
                                        // StringCollectionSameLevel formatter receives it as it
                                        // is.
                                        return imgTag.Keywords;

                                    // Rating from 1-5
                                    case EImageTag.eui_Rating: // (201)	Rating as interpreted from Windows. Format is an unsigned integer from 1-5.
                                        if (imgTag.Rating != null)
                                            return imgTag.Rating.Value;
                                        break;

                                    case EImageTag.edt_DateTime: // (202)	Indicates when the image was created. Format is a nullable DateTime in the form YYYY:MM:dd HH:mm:ss.
                                        if (imgTag.DateTime != null)
                                            return imgTag.DateTime.Value;
                                        break;

                                    // Orientation from IFD
                                    case EImageTag.eioOrientation: // (203)	Indicates the orientation of this image.
                                        // Passes the raw orientation to
                                        // FilterMediaUtil.GetImageOrientation and returns whatever
                                        // it gives, without a null check.
                                        return FilterMediaUtil.GetImageOrientation(imgTag.Orientation);

                                    case EImageTag.esSoftware: // (204)	Indicates what software was used to modify this image. Format is a String in EXIF Format (not in the formal sense).
                                        return imgTag.Software;

                                    // Geo Location
                                    case EImageTag.ed_Latitude: // (205)	The latitude of this image if there is geo location info on the image (like GPS). Format is a nullable Double.
                                        // A missing GPS value gives null rather than 0, so files
                                        // without location data do not end up grouped at
                                        // coordinate 0.
                                        if (imgTag.Latitude != null)
                                            return imgTag.Latitude.Value;
                                        break;

                                    case EImageTag.ed_Longitude: // (206)	The longitude of this image if there is geo location info on the image (like GPS). Format is a nullable Double.
                                        if (imgTag.Longitude != null)
                                            return imgTag.Longitude.Value;
                                        break;

                                    case EImageTag.ed_Altitude: // (207)	The altitude of this image if there is geo location info on the image (like GPS). Format is a Double.
                                        if (imgTag.Altitude != null)
                                            return imgTag.Altitude.Value;
                                        break;

                                    // Extra image info

                                    case EImageTag.ed_ExposureTime: // (208)	The length of time of exposure of this image in Seconds (not including double values). Format is a nullable Double.
                                        // Returned as a double of seconds. For example, 1/250 s
                                        // comes back as 0.004, and how it looks is left to the
                                        // formatter.
                                        if (imgTag.ExposureTime != null)
                                            return imgTag.ExposureTime.Value;
                                        break;

                                    case EImageTag.ed_FNumber: // (209)	The F Number of this image representing the amount of light that is allowed on the CCD. Format is a nullable Double.
                                        if (imgTag.FNumber != null)
                                            return imgTag.FNumber.Value;
                                        break;

                                    case EImageTag.eui_ISOSpeedRatings: // (210)	The ISO Speed of the CCD sensor. Format is a nullable unsigned integer.
                                        if (imgTag.ISOSpeedRatings != null)
                                            return imgTag.ISOSpeedRatings.Value;
                                        break;

                                    case EImageTag.ed_FocalLength: // (211)	The digital lens length in mm. Format is a nullable Double.
                                        if (imgTag.FocalLength != null)
                                            return imgTag.FocalLength.Value;
                                        break;

                                    case EImageTag.eui_FocalLengthIn35mmFilm: // (212)	The film lens length in mm. Format is a nullable unsigned integer.
                                        if (imgTag.FocalLengthIn35mmFilm != null)
                                            return imgTag.FocalLengthIn35mmFilm.Value;
                                        break;

                                    case EImageTag.esMake: // (213)	The Make of the camera. Format is a String in EXIF Format.
                                        return imgTag.Make;

                                    case EImageTag.esModel: // (214)	The Model of the camera. Format is a String in EXIF Format.
                                        return imgTag.Model;

                                    case EImageTag.esCreator: // (215)	Indicates who is accredited with the copywrite of this image. Format is a String in EXIF Format (not in the formal sense).
                                        return imgTag.Creator;

                                    case EImageTag.edt_DateTimeOriginal: // (216)	Indicates when the image was taken. Format is a nullable DateTime in the form YYYY:MM:dd HH:mm:ss.
                                        // DateTimeOriginal is only on the IFD tag type, so it is
                                        // read from the file's IFD tag rather than from imgTag.
                                        // Without one, the result is null.
                                        TagLib.IFD.IFDTag idOrig = file.GetTag(TagLib.TagTypes.TiffIFD) as TagLib.IFD.IFDTag;
                                        if (idOrig != null)
                                        {
                                            if (idOrig.DateTimeOriginal != null)
                                                return idOrig.DateTimeOriginal.Value;
                                        }
                                        break;

                                    case EImageTag.edt_DateTimeDigitized: // (217)	Indicates when the image was digitized (scanned). Format is a nullable DateTime in the form YYYY:MM:dd HH:mm:ss.
                                        // Same rule as DateTimeOriginal: only an IFDTag gives a
                                        // value, any other tag type gives null.
                                        TagLib.IFD.IFDTag idDigitized = file.GetTag(TagLib.TagTypes.TiffIFD) as TagLib.IFD.IFDTag;
                                        if (idDigitized != null)
                                        {
                                            if (idDigitized.DateTimeDigitized != null)
                                                return idDigitized.DateTimeDigitized.Value;
                                        }
                                        break;

                                    case EImageTag.esCopyright: // (218)	A String that contains the copywrite information of the image.
                                        return imgTag.Copyright;

                                    case EImageTag.esTitle: // (219) A title for this particular media
                                        return imgTag.Title;
                                    
                                }
                            }
                            break;
                        case FilterMediaUtil.EMedia.eAudio:
                            // Uses the generic tag, so each property comes back as taglib-sharp's
                            // own value for this file type.
                            TagLib.Tag audTag = file.Tag;
                            if (audTag != null)
                            {
                                switch ((EAudioTag)sTag.uiProp)
                                {
                                    // XMP Properties
                                    case EAudioTag.esTitle: // (1)	Title of the song. Format is a String.
                                        return audTag.Title;

                                    case EAudioTag.esaPerformers: // (2)	Artists (like file's Contributing Artists) Format is an array of of string representations of artists.
                                        return audTag.Performers;

                                    case EAudioTag.esaPerformersSort: // (3)	Artists sort order (can be null) Format is an array of of string representations of artists.
                                        return audTag.PerformersSort;

                                    case EAudioTag.esaAlbumArtists: // (4)	AlbumArtist (like file's Contributing Artists but in album order) Format is an array of of string representations of artists.
                                        return audTag.AlbumArtists;

                                    case EAudioTag.esaAlbumArtistsSort: // (5)	AlbumArtist sort order (can be null) Format is an array of of string representations of artists.
                                        return audTag.AlbumArtistsSort;

                                    case EAudioTag.esaComposers: // (6)	Composers Format is an array of of string representations of composers.
                                        return audTag.Composers;

                                    case EAudioTag.esaComposersSort: // (7)	Composers sort order (can be null) Format is an array of of string representations of composers.
                                        return audTag.ComposersSort;

                                    case EAudioTag.esAlbum: // (8)	Album Format is a String of the album name.
                                        return audTag.Album;

                                    case EAudioTag.esAlbumSort: // (9)	Album Sort order (can be null) Format is a String of the album name for sorting purposes.
                                        return audTag.AlbumSort;

                                    case EAudioTag.esComment: // (10)	Comment Format is a String of general comments made on this media.
                                        return audTag.Comment;

                                    case EAudioTag.esaGenres: // (11)	Genres. Format is an array of strings.
                                        return audTag.Genres;

                                    // Year, track, disc and count values are returned as stored,
                                    // without a null check. So an unset value comes back as the
                                    // library's own default rather than null.
                                    case EAudioTag.euiYear: // (12)	The year (like album's release year) Format is a nullable unsigned integer.
                                        return audTag.Year;

                                    case EAudioTag.euiTrack: // (13)	The track number in this album (when sorting by album order) Format is a nullable unsigned integer.
                                        return audTag.Track;

                                    case EAudioTag.euiTrackCount: //(14)	The number of track in this album. Format is a nullable unsigned integer.
                                        return audTag.TrackCount;

                                    case EAudioTag.euiDisc: // (15)	The physical CD in this set of CDs. Format is a nullable unsigned integer.
                                        return audTag.Disc;

                                    case EAudioTag.euiDiscCount: // (16)	The number of CDs in the set. Format is a nullable unsigned integer.
                                        return audTag.DiscCount;

                                    case EAudioTag.esLyrics: // (17)	The lyrics from this song. Format is a String.
                                        return audTag.Lyrics;

                                    case EAudioTag.esGrouping: // (18)	A categorisation of songs like a club mixview might have. Format is a String.
                                        return audTag.Grouping;

                                    case EAudioTag.euiBeatsPerMinute: // (19)	Beats per minute of this song. Format is a nullable unsigned integer.
                                        return audTag.BeatsPerMinute;

                                    case EAudioTag.esConductor: // (20)	Who conducted the orchestra. Format is a string.
                                        return audTag.Conductor;

                                    case EAudioTag.esCopyright: // (21)	Who is accredited with the copywrite of this song. Format is a string.
                                        return audTag.Copyright;

                                    // Music Brainz

                                    case EAudioTag.esMusicBrainzArtistId: // (22)	Music Brainz Artist ID. Format is a string.
                                        return audTag.MusicBrainzArtistId;

                                    case EAudioTag.esMusicBrainzReleaseId: // (23)	Music Brainz Release ID. Format is a string.
                                        return audTag.MusicBrainzReleaseId;

                                    case EAudioTag.esMusicBrainzReleaseArtistId: // (24)	Music Brainz Release Artist ID. Format is a string.
                                        return audTag.MusicBrainzReleaseArtistId;

                                    case EAudioTag.esMusicBrainzTrackId: // (25)	Music Brainz Track ID. Format is a string.
                                        return audTag.MusicBrainzTrackId;

                                    case EAudioTag.esMusicBrainzDiscId: // (26)	Music Brainz Disc ID. Format is a string.
                                        return audTag.MusicBrainzDiscId;

                                    case EAudioTag.esMusicIpId: // (27)	Music Ip ID. Format is a string.
                                        return audTag.MusicIpId;

                                    case EAudioTag.esAmazonId: // (28)	Amazon ID. Format is a string.
                                        return audTag.AmazonId;

                                    case EAudioTag.esMusicBrainzReleaseStatus: // (29)	Music Brainz Release Status, example "official", "promotion", "bootleg". Format is a string.
                                        return audTag.MusicBrainzReleaseStatus;

                                    case EAudioTag.esMusicBrainzReleaseType: // (30)	Music Brainz Release Type, example "album", "single", "ep". Format is a string.
                                        return audTag.MusicBrainzReleaseType;

                                    case EAudioTag.esMusicBrainzReleaseCountry: // (31)	Music Brainz Release Country, Format is a string.
                                        return audTag.MusicBrainzReleaseCountry;

                                    // Sorting Properties


                                    case EAudioTag.esFirstAlbumArtist: // (32)	First AlbumArtist listed. Format is a String.
                                        return audTag.FirstAlbumArtist;

                                    case EAudioTag.esFirstAlbumArtistSort: // (33)	First AlbumArtist listed Sort order (can be null). Format is a String.
                                        return audTag.FirstAlbumArtistSort;

                                    case EAudioTag.esFirstPerformer: // (34)	First Performer ('lead' vocalist/singer) listed. Format is a String.
                                        return audTag.FirstPerformer;

                                    case EAudioTag.esFirstPerformerSort: // (35)	First Performer ('lead' vocalist/singer) listed Sort order (can be null). Format is a String.
                                        return audTag.FirstPerformerSort;

                                    case EAudioTag.esFirstComposerSort: // (36)	First Composer listed Sort order (can be null). Format is a String.
                                        return audTag.FirstComposerSort;

                                    case EAudioTag.esFirstComposer: // (37)	First Composer listed. Format is a String.
                                        return audTag.FirstComposer;

                                    case EAudioTag.esFirstGenre: // (38)	First Genre listed. Format is a String.
                                        return audTag.FirstGenre;

                                    case EAudioTag.esJoinedAlbumArtists: // (39)	A list of AlbumArtists joined into one string. Format is a String.
                                        return audTag.JoinedAlbumArtists;

                                    case EAudioTag.esJoinedPerformers: // (40)	A list of Performers ('lead' vocalist/singer) joined into one string. Format is a String.
                                        return audTag.JoinedPerformers;

                                    case EAudioTag.esJoinedPerformersSort: // (41)	A list of Performers ('lead' vocalist/singer) sort order joined into one string (can be null). Format is a String.
                                        return audTag.JoinedPerformersSort;

                                    case EAudioTag.esJoinedComposers: // (42)	A list of Composers joined into one string. Format is a String.
                                        return audTag.JoinedComposers;

                                    case EAudioTag.esJoinedGenres: // (43)	A list of Genres joined into one string. Format is a String.
                                        return audTag.JoinedGenres;

                                    // Tag specific
                                    case EAudioTag.ebtVersion: // (44)	Describes metadata version contained in the file.
                                        // The version exists only on an ID3v2 tag. Any other tag
                                        // type gives null.
                                        TagLib.Id3v2.Tag id32Tag = file.GetTag(TagLib.TagTypes.Id3v2) as TagLib.Id3v2.Tag;
                                        if (id32Tag != null)
                                            return id32Tag.Version;
                                        break;

                                    case EAudioTag.ebIsCompilation: // (45)	Indicates whether a file is a compilation. Format is a boolean.
                                        // The compilation flag is read only from an Apple MPEG-4
                                        // tag. Other containers give null, not false.
                                        TagLib.Mpeg4.AppleTag appleTag = file.GetTag(TagLib.TagTypes.Apple) as TagLib.Mpeg4.AppleTag;
                                        if (appleTag != null)
                                            return appleTag.IsCompilation;
                                        break;

                                    case EAudioTag.esasaComments: // (46)	Custom attributes of the file, each entry being the field name and a value. Format is a List<List<string>>.
                                        // Xiph comments are flattened into one [field, value] pair
                                        // per value. For example, ARTIST=A;B gives [ARTIST,A] and
                                        // [ARTIST,B]. A field with no values gives one pair
                                        // holding Program.Unknown, so no field is dropped.
                                        TagLib.Ogg.XiphComment ogx = file.GetTag(TagLib.TagTypes.Xiph) as TagLib.Ogg.XiphComment;
                                        if (ogx != null)
                                        {
                                            List<List<string>> lstFields = new List<List<string>>();
                                            foreach (string sTagField in ogx)
                                            {
                                                string[] sVals = ogx.GetField(sTagField);
                                                if (sVals == null || sVals.Length == 0)
                                                    lstFields.Add(new List<string> { sTagField, Program.Unknown });
                                                else
                                                {
                                                    foreach (string sTagVal in sVals)
                                                        lstFields.Add(new List<string> { sTagField, sTagVal });
                                                }
                                            }
                                            return lstFields;
                                        }
                                        break;

                                    case EAudioTag.esVendorId: // (47)	Vendor ID note this is usually used as a convenient identifier to let the user know the software that the file was created with. Format is a string.                                        
                                        // Vendor id is taken only from a Xiph comment. Other tag
                                        // types give null.
                                        TagLib.Ogg.XiphComment ogx2 = file.GetTag(TagLib.TagTypes.Xiph) as TagLib.Ogg.XiphComment;
                                        if (ogx2 != null)
                                            return ogx2.VendorId;
                                        break;
                                }
                            }
                            break;
                        case FilterMediaUtil.EMedia.eVideo:
                            // Reads the same generic properties as audio, but keyed by the
                            // EVideoTag numbers.
                            TagLib.Tag mp4Tag = file.Tag;
                            if (mp4Tag != null)
                            {
                                switch ((EVideoTag)sTag.uiProp)
                                {
                                    case EVideoTag.esTitle:
                                        return mp4Tag.Title;
                                    case EVideoTag.esaPerformers:
                                        return mp4Tag.Performers;
                                    case EVideoTag.esComment:
                                        return mp4Tag.Comment;
                                    case EVideoTag.esaGenres:
                                        return mp4Tag.Genres;
                                    case EVideoTag.euiYear:
                                        return mp4Tag.Year;
                                    case EVideoTag.euiTrack:
                                        return mp4Tag.Track;
                                    case EVideoTag.euiTrackCount:
                                        return mp4Tag.TrackCount;
                                    case EVideoTag.ebIsCompilation:
                                        // Same rule as the audio case: only an Apple MPEG-4 tag
                                        // gives the compilation flag.
                                        TagLib.Mpeg4.AppleTag appleTag = file.GetTag(TagLib.TagTypes.Apple) as TagLib.Mpeg4.AppleTag;
                                        if (appleTag != null)
                                            return appleTag.IsCompilation;
                                        break;
                                    case EVideoTag.esasaComments:
                                        // Same flattening as the audio comments: one pair per
                                        // value, with Program.Unknown for a field that has no
                                        // value.
                                        TagLib.Ogg.XiphComment ogx = file.GetTag(TagLib.TagTypes.Xiph) as TagLib.Ogg.XiphComment;
                                        if (ogx != null)
                                        {
                                            List<List<string>> lstFields = new List<List<string>>();
                                            foreach (string sTagField in ogx)
                                            {
                                                string[] sVals = ogx.GetField(sTagField);
                                                if (sVals == null || sVals.Length == 0)
                                                    lstFields.Add(new List<string> { sTagField, Program.Unknown });
                                                else
                                                {
                                                    foreach (string sTagVal in sVals)
                                                        lstFields.Add(new List<string> { sTagField, sTagVal });
                                                }
                                            }
                                            return lstFields;
                                        }
                                        break;
                                    case EVideoTag.esVendorId:                                        
                                        TagLib.Ogg.XiphComment ogx2 = file.GetTag(TagLib.TagTypes.Xiph) as TagLib.Ogg.XiphComment;
                                        if (ogx2 != null)
                                            return ogx2.VendorId;
                                        break;
                                }
                            }
                            break;
                    }                    
                }
            }
            catch { }
            return retout;
        }

        /// <summary>
        /// Reads the file through GetValue and hands the value to the formatter, null included. It
        /// returns null without touching the file when no formatter exists.
        /// </summary>
        public List<List<ISortValue>> GetLevels(FileInfo fi)
        {
            if (Formatter == null)
                return null;
            return Formatter.GetLevels(GetValue(fi));
        }
        public bool Deinitialise()
        {
            return true;
        }
    }
}
