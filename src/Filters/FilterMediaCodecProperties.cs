/*
 * Exposes media stream properties read by TagLib as filters. A static table lists every selectable
 * property with its media kind, display name, menu group and formatter, and each filter instance
 * wraps one table entry. For a file, GetValue opens it with TagLib, takes the branch for the
 * entry's media kind, and reads either a general Properties field or a field of the first matching
 * codec header. GetLevels then hands that value to the formatter chosen at construction, and any
 * failure while reading yields null.
 */
using TagLib;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

using FileOrganiser.Cultures;
using FileOrganiser.Data;
using FileOrganiser.Formatters;

namespace FileOrganiser.Filters
{
	internal class FilterMediaCodecProperties : IFilter, ICloneable
	{
		/// <summary>
		/// One selectable property; a filter and its clones share the same instance by reference.
		/// </summary>
		public class SProperty
		{
			/// <summary>
			/// Second category level: empty for the basic properties and the advanced group text
			/// for the rest.
			/// </summary>
			public string sGroup { get; set; }
			public string sName { get; set; }
			/// <summary>
			/// Holds an EImageProperty, EVideoProperty or EAudioProperty value cast to uint; eMedia
			/// alone decides which enum applies, because their numbers overlap.
			/// </summary>
			public uint uiProp { get; set; }
			public FilterMediaUtil.EMedia eMedia { get; set; }
			public EFormatter eFormatter { get; set; }
		}

		/// <summary>
		/// Has one entry for each member of the three enums below, 33 in all (5 image, 6 video, 22
		/// audio), and every entry uses the String formatter. Names repeat across media, such as
		/// Width for image and video, so an entry is identified by eMedia plus uiProp rather than
		/// by its name.
		/// </summary>
		public static List<SProperty> lsProperties = new List<SProperty>() {
			new SProperty() {
				sGroup = "",
				sName = "Width",
				uiProp = (uint)EImageProperty.eiPhotoWidth,
				eMedia = FilterMediaUtil.EMedia.eImage,
				eFormatter = EFormatter.String
			},
			new SProperty() {
				sGroup = "",
				sName = "Height",
				uiProp = (uint)EImageProperty.eiPhotoHeight,
				eMedia = FilterMediaUtil.EMedia.eImage,
				eFormatter = EFormatter.String
			},
			new SProperty() {
				sGroup = "",
				sName = "Quality",
				uiProp = (uint)EImageProperty.eiPhotoQuality,
				eMedia = FilterMediaUtil.EMedia.eImage,
				eFormatter = EFormatter.String
			},
			new SProperty() {
				sGroup = Texts.FiltersTag_Group_Advanced,
				sName = "Description",
				uiProp = (uint)EImageProperty.esDescription,
				eMedia = FilterMediaUtil.EMedia.eImage,
				eFormatter = EFormatter.String
			},
			new SProperty() {
				sGroup = Texts.FiltersTag_Group_Advanced,
				sName = "Duration",
				uiProp = (uint)EImageProperty.etsDuration,
				eMedia = FilterMediaUtil.EMedia.eImage,
				eFormatter = EFormatter.String
			},
			new SProperty() {
				sGroup = "",
				sName = "Duration",
				uiProp = (uint)EVideoProperty.etsDuration,
				eMedia = FilterMediaUtil.EMedia.eVideo,
				eFormatter = EFormatter.String
			},
			new SProperty() {
				sGroup = "",
				sName = "Width",
				uiProp = (uint)EVideoProperty.eiVideoWidth,
				eMedia = FilterMediaUtil.EMedia.eVideo,
				eFormatter = EFormatter.String
			},
			new SProperty() {
				sGroup = "",
				sName = "Height",
				uiProp = (uint)EVideoProperty.eiVideoHeight,
				eMedia = FilterMediaUtil.EMedia.eVideo,
				eFormatter = EFormatter.String
			},
			new SProperty() {
				sGroup = "",
				sName = "Frame Rate",
				uiProp = (uint)EVideoProperty.edVideoFrameRate,
				eMedia = FilterMediaUtil.EMedia.eVideo,
				eFormatter = EFormatter.String
			},
			new SProperty() {
				sGroup = Texts.FiltersTag_Group_Advanced,
				sName = "Description",
				uiProp = (uint)EVideoProperty.esDescription,
				eMedia = FilterMediaUtil.EMedia.eVideo,
				eFormatter = EFormatter.String
			},
			new SProperty() {
				sGroup = Texts.FiltersTag_Group_Advanced,
				sName = "Bitrate",
				uiProp = (uint)EVideoProperty.eiVideoBitrate,
				eMedia = FilterMediaUtil.EMedia.eVideo,
				eFormatter = EFormatter.String
			},
			new SProperty() {
				sGroup = "",
				sName = "Description",
				uiProp = (uint)EAudioProperty.esDescription,
				eMedia = FilterMediaUtil.EMedia.eAudio,
				eFormatter = EFormatter.String
			},
			new SProperty() {
				sGroup = "",
				sName = "Duration",
				uiProp = (uint)EAudioProperty.etsDuration,
				eMedia = FilterMediaUtil.EMedia.eAudio,
				eFormatter = EFormatter.String
			},
			new SProperty() {
				sGroup = "",
				sName = "Bitrate",
				uiProp = (uint)EAudioProperty.eiAudioBitrate,
				eMedia = FilterMediaUtil.EMedia.eAudio,
				eFormatter = EFormatter.String
			},
			new SProperty() {
				sGroup = Texts.FiltersTag_Group_Advanced,
				sName = "Sample Rate",
				uiProp = (uint)EAudioProperty.eiAudioSampleRate,
				eMedia = FilterMediaUtil.EMedia.eAudio,
				eFormatter = EFormatter.String
			},
			new SProperty() {
				sGroup = Texts.FiltersTag_Group_Advanced,
				sName = "Channels",
				uiProp = (uint)EAudioProperty.eiAudioChannels,
				eMedia = FilterMediaUtil.EMedia.eAudio,
				eFormatter = EFormatter.String
			},
			new SProperty() {
				sGroup = Texts.FiltersTag_Group_Advanced,
				sName = "Bits Per Sample",
				uiProp = (uint)EAudioProperty.eiBitsPerSample,
				eMedia = FilterMediaUtil.EMedia.eAudio,
				eFormatter = EFormatter.String
			},
			new SProperty() {
				sGroup = Texts.FiltersTag_Group_Advanced,
				sName = "Version",
				uiProp = (uint)EAudioProperty.edVersion,
				eMedia = FilterMediaUtil.EMedia.eAudio,
				eFormatter = EFormatter.String
			},
			new SProperty() {
				sGroup = Texts.FiltersTag_Group_Advanced,
				sName = "Compression",
				uiProp = (uint)EAudioProperty.eclCompression,
				eMedia = FilterMediaUtil.EMedia.eAudio,
				eFormatter = EFormatter.String
			},
			new SProperty() {
				sGroup = Texts.FiltersTag_Group_Advanced,
				sName = "Sample Width",
				uiProp = (uint)EAudioProperty.eiAudioSampleWidth,
				eMedia = FilterMediaUtil.EMedia.eAudio,
				eFormatter = EFormatter.String
			},
			new SProperty() {
				sGroup = Texts.FiltersTag_Group_Advanced,
				sName = "Format Tag",
				uiProp = (uint)EAudioProperty.eusFormatTag,
				eMedia = FilterMediaUtil.EMedia.eAudio,
				eFormatter = EFormatter.String
			},
			new SProperty() {
				sGroup = Texts.FiltersTag_Group_Advanced,
				sName = "Average Bytes Per Second",
				uiProp = (uint)EAudioProperty.euiAverageBytesPerSecond,
				eMedia = FilterMediaUtil.EMedia.eAudio,
				eFormatter = EFormatter.String
			},
			new SProperty() {
				sGroup = Texts.FiltersTag_Group_Advanced,
				sName = "Layer",
				uiProp = (uint)EAudioProperty.eiAudioLayer,
				eMedia = FilterMediaUtil.EMedia.eAudio,
				eFormatter = EFormatter.String
			},
			new SProperty() {
				sGroup = Texts.FiltersTag_Group_Advanced,
				sName = "Frame Length",
				uiProp = (uint)EAudioProperty.eiAudioFrameLength,
				eMedia = FilterMediaUtil.EMedia.eAudio,
				eFormatter = EFormatter.String
			},
			new SProperty() {
				sGroup = Texts.FiltersTag_Group_Advanced,
				sName = "Is Protected",
				uiProp = (uint)EAudioProperty.ebIsProtected,
				eMedia = FilterMediaUtil.EMedia.eAudio,
				eFormatter = EFormatter.String
			},
			new SProperty() {
				sGroup = Texts.FiltersTag_Group_Advanced,
				sName = "Is Padded",
				uiProp = (uint)EAudioProperty.ebIsPadded,
				eMedia = FilterMediaUtil.EMedia.eAudio,
				eFormatter = EFormatter.String
			},
			new SProperty() {
				sGroup = Texts.FiltersTag_Group_Advanced,
				sName = "Is Copyrighted",
				uiProp = (uint)EAudioProperty.ebIsCopyrighted,
				eMedia = FilterMediaUtil.EMedia.eAudio,
				eFormatter = EFormatter.String
			},
			new SProperty() {
				sGroup = Texts.FiltersTag_Group_Advanced,
				sName = "Is Original",
				uiProp = (uint)EAudioProperty.ebIsOriginal,
				eMedia = FilterMediaUtil.EMedia.eAudio,
				eFormatter = EFormatter.String
			},
			new SProperty() {
				sGroup = Texts.FiltersTag_Group_Advanced,
				sName = "Channel Mode",
				uiProp = (uint)EAudioProperty.ecmChannelMode,
				eMedia = FilterMediaUtil.EMedia.eAudio,
				eFormatter = EFormatter.String
			},
			new SProperty() {
				sGroup = Texts.FiltersTag_Group_Advanced,
				sName = "Total Frames",
				uiProp = (uint)EAudioProperty.euiTotalFrames,
				eMedia = FilterMediaUtil.EMedia.eAudio,
				eFormatter = EFormatter.String
			},
			new SProperty() {
				sGroup = Texts.FiltersTag_Group_Advanced,
				sName = "Total Size",
				uiProp = (uint)EAudioProperty.euiTotalSize,
				eMedia = FilterMediaUtil.EMedia.eAudio,
				eFormatter = EFormatter.String
			},
			new SProperty() {
				sGroup = Texts.FiltersTag_Group_Advanced,
				sName = "Xing Header Present",
				uiProp = (uint)EAudioProperty.ebXingHeaderPresent,
				eMedia = FilterMediaUtil.EMedia.eAudio,
				eFormatter = EFormatter.String
			},
			new SProperty() {
				sGroup = Texts.FiltersTag_Group_Advanced,
				sName = "VBRI Header Present",
				uiProp = (uint)EAudioProperty.ebVBRIHeaderPresent,
				eMedia = FilterMediaUtil.EMedia.eAudio,
				eFormatter = EFormatter.String
			},
		};

		/// <summary>
		/// Each enum numbers from 0, so the same uint means different properties per media: 2 is
		/// eiPhotoWidth here, eiVideoWidth for video and eiAudioBitrate for audio. Within this file
		/// both lsProperties and GetValue refer to members by name, so they stay in step if members
		/// are reordered.
		/// </summary>
		private enum EImageProperty : uint
		{
			etsDuration,
			esDescription,
			eiPhotoWidth,
			eiPhotoHeight,
			eiPhotoQuality,
		}
		private enum EVideoProperty : uint
		{
			etsDuration,
			esDescription,
			eiVideoWidth,
			eiVideoHeight,
			edVideoFrameRate,
			eiVideoBitrate,
		}
		/// <summary>
		/// Only the first six members come from the general Properties object; the rest need a
		/// codec header of a particular TagLib class and read as null when the file has none.
		/// </summary>
		private enum EAudioProperty : uint
		{
			etsDuration,
			esDescription,
			eiAudioBitrate,
			eiAudioSampleRate,
			eiAudioChannels,
			eiBitsPerSample,
			edVersion,
			eclCompression,
			eiAudioSampleWidth,
			eusFormatTag,
			euiAverageBytesPerSecond,
			eiAudioLayer,
			eiAudioFrameLength,
			ebIsProtected,
			ebIsPadded,
			ebIsCopyrighted,
			ebIsOriginal,
			ecmChannelMode,
			euiTotalFrames,
			euiTotalSize,
			ebXingHeaderPresent,
			ebVBRIHeaderPresent
		}

		private SProperty sProperty;
		/// <summary>
		/// Set by the constructor and replaced in Clone by a copy of the source filter's formatter.
		/// </summary>
		private IFormatter Formatter;

		public SProperty Property { get { return sProperty; } }
		/// <summary>
		/// Returns the same instance that GetLevels uses, so changes made through it affect the
		/// levels produced.
		/// </summary>
		public IFormatter GetFormatter() { return Formatter; }

		/// <summary>
		/// The formatter is fetched from the global factory using the entry's eFormatter, so
		/// Program.Config must already hold a factory when a filter is built.
		/// </summary>
		public FilterMediaCodecProperties(SProperty sP)
		{
			sProperty = sP;
			Formatter = Program.Config.formatterFactory.GetFormatter(GetFormatterType());
		}

		public object Clone()
		{
			// The constructor first builds a fresh formatter, then the initializer overwrites it
			// with a clone of this one. The copy therefore keeps this formatter's state while
			// sharing the same SProperty.
			return new FilterMediaCodecProperties(sProperty) { Formatter = (IFormatter)Formatter.Clone() };
		}
		public EFormatter GetFormatterType()
		{
 			return sProperty.eFormatter;
		}
		/// <summary>
		/// Returns the category path as media name followed by group, giving an empty second level
		/// for basic entries such as Width.
		/// </summary>
		public List<string> GetCategories()
		{
			return new List<string>() {
				FilterMediaUtil.GetMediaName(sProperty.eMedia),
				sProperty.sGroup
			};
		}

		public Image GetImage(bool bSmall)
		{
			return null;
		}

		public string GetName()
		{
			return sProperty.sName;
		}

		public string GetDescription()
		{
			// For example, the Frame Rate entry yields the video media name followed by " Frame
			// Rate Codec Filter".
			return FilterMediaUtil.GetMediaName(sProperty.eMedia) + " " + sProperty.sName + " Codec Filter";
		}

		/// <summary>
		/// There is nothing to prepare or release here, because file access happens on each call
		/// inside GetValue.
		/// </summary>
		public bool Initialise()
		{
			return true;
		}

		public bool ShowOwnLevel()
		{
			return false;
		}

		/// <summary>
		/// Scans the codecs in order and returns the first non-null one whose MediaTypes flags
		/// include mediaType and which is a T. It returns null when none qualifies, including when
		/// the codec list is empty.
		/// </summary>
		private static ICodec FindCodec<T>(TagLib.File mediafile, MediaTypes mediaType)
		{
			foreach (ICodec c in mediafile.Properties.Codecs)
			{
				if (c != null && (c.MediaTypes & mediaType) != 0 && c is T)
					return c;
			}

			return null;
		}

		/// <summary>
		/// Opens the file afresh on every call and returns a boxed value whose type depends on the
		/// property: double seconds, a string, a number, a bool or a FilterMediaUtil result. Every
		/// path that finds nothing breaks out to the final null, and exceptions thrown while
		/// reading, such as for an unsupported or unreadable file, are swallowed and also give
		/// null. Callers therefore cannot tell a missing value from a failed read.
		/// </summary>
		public object GetValue(System.IO.FileInfo fi)
		{
			try
			{
				// TagLib chooses the file class when creating it, so the Properties and Codecs
				// read below reflect the format it detected.
				TagLib.File mediafile = TagLib.File.Create(fi.FullName);
				if (mediafile != null)
				{
					ICodec codec;

					// uiProp is cast to the enum matching eMedia; a media kind with no case here
					// falls through to null.
					switch (sProperty.eMedia)
					{
						case FilterMediaUtil.EMedia.eImage:
							switch ((EImageProperty)sProperty.uiProp)
							{
								case EImageProperty.etsDuration:
									// TotalSeconds gives a double, so a length of 3 min 30.5 s
									// returns 210.5.
									return mediafile.Properties.Duration.TotalSeconds;
								case EImageProperty.esDescription:
									return mediafile.Properties.Description;
								case EImageProperty.eiPhotoWidth:
									return mediafile.Properties.PhotoWidth;
								case EImageProperty.eiPhotoHeight:
									return mediafile.Properties.PhotoHeight;
								case EImageProperty.eiPhotoQuality:
									return mediafile.Properties.PhotoQuality;
							}
							break;

						case FilterMediaUtil.EMedia.eAudio:
							switch ((EAudioProperty)sProperty.uiProp)
							{
								case EAudioProperty.etsDuration:
									return mediafile.Properties.Duration.TotalSeconds;
								case EAudioProperty.esDescription:
									return mediafile.Properties.Description;
								case EAudioProperty.eiAudioBitrate:
									return mediafile.Properties.AudioBitrate;
								case EAudioProperty.eiAudioSampleRate:
									return mediafile.Properties.AudioSampleRate;
								case EAudioProperty.eiAudioChannels:
									return mediafile.Properties.AudioChannels;
								case EAudioProperty.eiBitsPerSample:
									return mediafile.Properties.BitsPerSample;
								case EAudioProperty.eclCompression:
									// Only an Ape stream header carries compression, and its raw
									// value is mapped through FilterMediaUtil before being
									// returned.
									codec = FindCodec<TagLib.Ape.StreamHeader>(mediafile, MediaTypes.Audio);
									if (codec != null)
										return FilterMediaUtil.GetCompressionLevel(((TagLib.Ape.StreamHeader)codec).Compression);
									break;
								case EAudioProperty.eiAudioSampleWidth:
									// Sample width is read only from a Flac stream header, while
									// Format Tag and average bytes per second are read only from a
									// Riff WaveFormatEx.
									codec = FindCodec<TagLib.Flac.StreamHeader>(mediafile, MediaTypes.Audio);
									if (codec != null)
										return ((TagLib.Flac.StreamHeader)codec).AudioSampleWidth;
									break;
								case EAudioProperty.eusFormatTag:
									codec = FindCodec<TagLib.Riff.WaveFormatEx>(mediafile, MediaTypes.Audio);
									if (codec != null)
										return ((TagLib.Riff.WaveFormatEx)codec).FormatTag;
									break;
								case EAudioProperty.euiAverageBytesPerSecond:
									codec = FindCodec<TagLib.Riff.WaveFormatEx>(mediafile, MediaTypes.Audio);
									if (codec != null)
										return ((TagLib.Riff.WaveFormatEx)codec).AverageBytesPerSecond;
									break;
								case EAudioProperty.eiAudioLayer:
									// The remaining MPEG fields come from the first audio
									// AudioHeader found. Version and ChannelMode are mapped
									// through FilterMediaUtil, and the others return TagLib's raw
									// values.
									codec = FindCodec<TagLib.Mpeg.AudioHeader>(mediafile, MediaTypes.Audio);
									if (codec != null)
										return ((TagLib.Mpeg.AudioHeader)codec).AudioLayer;
									break;
								case EAudioProperty.eiAudioFrameLength:
									codec = FindCodec<TagLib.Mpeg.AudioHeader>(mediafile, MediaTypes.Audio);
									if (codec != null)
										return ((TagLib.Mpeg.AudioHeader)codec).AudioFrameLength;
									break;
								case EAudioProperty.ebIsProtected:
									codec = FindCodec<TagLib.Mpeg.AudioHeader>(mediafile, MediaTypes.Audio);
									if (codec != null)
										return ((TagLib.Mpeg.AudioHeader)codec).IsProtected;
									break;
								case EAudioProperty.ebIsPadded:
									codec = FindCodec<TagLib.Mpeg.AudioHeader>(mediafile, MediaTypes.Audio);
									if (codec != null)
										return ((TagLib.Mpeg.AudioHeader)codec).IsPadded;
									break;
								case EAudioProperty.ebIsCopyrighted:
									codec = FindCodec<TagLib.Mpeg.AudioHeader>(mediafile, MediaTypes.Audio);
									if (codec != null)
										return ((TagLib.Mpeg.AudioHeader)codec).IsCopyrighted;
									break;
								case EAudioProperty.ebIsOriginal:
									codec = FindCodec<TagLib.Mpeg.AudioHeader>(mediafile, MediaTypes.Audio);
									if (codec != null)
										return ((TagLib.Mpeg.AudioHeader)codec).IsOriginal;
									break;
								case EAudioProperty.edVersion:
									codec = FindCodec<TagLib.Mpeg.AudioHeader>(mediafile, MediaTypes.Audio);
									if (codec != null)
										return FilterMediaUtil.GetVersion(((TagLib.Mpeg.AudioHeader)codec).Version);
									break;
								case EAudioProperty.ecmChannelMode:
									codec = FindCodec<TagLib.Mpeg.AudioHeader>(mediafile, MediaTypes.Audio);
									if (codec != null)
										return FilterMediaUtil.GetChannelMode(((TagLib.Mpeg.AudioHeader)codec).ChannelMode);
									break;
								case EAudioProperty.euiTotalFrames:
									// Unlike FindCodec, this checks every MPEG audio header. For
									// each one, a present Xing header wins over a present VBRI
									// header, and a header with neither lets the loop try the
									// next. If no header has either block, the result is null.
									foreach (ICodec c in mediafile.Properties.Codecs)
									{
										if (c != null && (c.MediaTypes & MediaTypes.Audio) != 0 && c is TagLib.Mpeg.AudioHeader)
										{
											var hData = (TagLib.Mpeg.AudioHeader)c;
											if (hData.XingHeader.Present)
												return hData.XingHeader.TotalFrames;
											if (hData.VBRIHeader.Present)
												return hData.VBRIHeader.TotalFrames;
										}
									}
									break;
								case EAudioProperty.euiTotalSize:
									// Uses the same search as Total Frames and returns the size
									// from the first header that has a Xing or VBRI block.
									foreach (ICodec c in mediafile.Properties.Codecs)
									{
										if (c != null && (c.MediaTypes & MediaTypes.Audio) != 0 && c is TagLib.Mpeg.AudioHeader)
										{
											var hData = (TagLib.Mpeg.AudioHeader)c;
											if (hData.XingHeader.Present)
												return hData.XingHeader.TotalSize;
											if (hData.VBRIHeader.Present)
												return hData.VBRIHeader.TotalSize;
										}
									}
									break;
								case EAudioProperty.ebXingHeaderPresent:
									codec = FindCodec<TagLib.Mpeg.AudioHeader>(mediafile, MediaTypes.Audio);
									if (codec != null)
										return ((TagLib.Mpeg.AudioHeader)codec).XingHeader.Present;
									break;
								case EAudioProperty.ebVBRIHeaderPresent:
									codec = FindCodec<TagLib.Mpeg.AudioHeader>(mediafile, MediaTypes.Audio);
									if (codec != null)
										return ((TagLib.Mpeg.AudioHeader)codec).VBRIHeader.Present;
									break;
							}
							break;

						case FilterMediaUtil.EMedia.eVideo:
							switch ((EVideoProperty)sProperty.uiProp)
							{
								case EVideoProperty.etsDuration:
									return mediafile.Properties.Duration.TotalSeconds;
								case EVideoProperty.esDescription:
									return mediafile.Properties.Description;
								case EVideoProperty.eiVideoWidth:
									return mediafile.Properties.VideoWidth;
								case EVideoProperty.eiVideoHeight:
									return mediafile.Properties.VideoHeight;
								case EVideoProperty.edVideoFrameRate:
									// Frame rate and bitrate need an Mpeg VideoHeader flagged as
									// video; other video formats give null here.
									codec = FindCodec<TagLib.Mpeg.VideoHeader>(mediafile, MediaTypes.Video);
									if (codec != null)
										return ((TagLib.Mpeg.VideoHeader)codec).VideoFrameRate;
									break;
								case EVideoProperty.eiVideoBitrate:
									codec = FindCodec<TagLib.Mpeg.VideoHeader>(mediafile, MediaTypes.Video);
									if (codec != null)
										return ((TagLib.Mpeg.VideoHeader)codec).VideoBitrate;
									break;
							}
							break;
					}
				}
			}
			catch
			{ }

			return null;
		}

		public List<List<ISortValue>> GetLevels(FileInfo fi)
		{
			// Without a formatter no levels are produced; otherwise the value is passed to the
			// formatter unchanged, even when it is null because the read failed.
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
