/*
 * Lets the Android runtime turn a Java class name from three packages into a managed Type.
 * RegisterPackages gives TypeManager three package prefixes and three lookup delegates, matched by
 * position, so the two arrays must stay in the same order. When a class in one of those packages
 * is looked up, its delegate builds that package's mapping table on first use, keeps it in a
 * static field, and passes it to Lookup. Each table entry is a Java name, a colon, then a managed
 * name. Nested Java classes marked with '$' map to managed names that use '/'.
 */
using System;

namespace Java.Interop {

	internal class __TypeRegistrations {

		/// <summary>
		/// Mapping tables, one per package, built on first use by the matching lookup method and
		/// reused after that.
		/// </summary>
		static string[] package_net_dortatec_mediapicker_mappings;
		static string[] package_net_dortatec_mediapicker_Image_mappings;
		static string[] package_net_dortatec_mediapicker_Video_mappings;

		public static void RegisterPackages ()
		{
			// The prefix array and the delegate array line up by index. Adding a package means
			// adding an entry at the same position in both.
			TypeManager.RegisterPackages (
					new string[]{
						"net/dortatec/mediapicker",
						"net/dortatec/mediapicker/Image",
						"net/dortatec/mediapicker/Video",
					},
					new Converter<string, Type>[]{
						lookup_net_dortatec_mediapicker_package,
						lookup_net_dortatec_mediapicker_Image_package,
						lookup_net_dortatec_mediapicker_Video_package,
					});
		}

		static Type Lookup (string[] mappings, string javaType)
		{
			// A null result means the table has no entry for this Java name, so no Type is
			// returned.
			string managedType = TypeManager.LookupTypeMapping (mappings, javaType);
			if (managedType == null)
				return null;
			// Resolves the managed name that TypeManager read from the table. For example,
			// "net/dortatec/mediapicker/Utility" gives "Net.Dortatec.MediaPicker.Utility".
			return Type.GetType (managedType);
		}

		static Type lookup_net_dortatec_mediapicker_package (string klass)
		{
			// The table is built only when the field is still null, so later lookups reuse the
			// same array.
			if (package_net_dortatec_mediapicker_mappings == null) {
				package_net_dortatec_mediapicker_mappings = new string[]{
					"net/dortatec/mediapicker/FileProcessing:Net.Dortatec.MediaPicker.FileProcessing",
					"net/dortatec/mediapicker/Utility:Net.Dortatec.MediaPicker.Utility",
				};
			}

			return Lookup (package_net_dortatec_mediapicker_mappings, klass);
		}

		static Type lookup_net_dortatec_mediapicker_Image_package (string klass)
		{
			if (package_net_dortatec_mediapicker_Image_mappings == null) {
				package_net_dortatec_mediapicker_Image_mappings = new string[]{
					"net/dortatec/mediapicker/Image/ImageActivity:Net.Dortatec.MediaPicker.Image.ImageActivity",
					"net/dortatec/mediapicker/Image/ImagePicker:Net.Dortatec.MediaPicker.Image.ImagePicker",
					"net/dortatec/mediapicker/Image/ImagePicker$Builder:Net.Dortatec.MediaPicker.Image.ImagePicker/Builder",
					"net/dortatec/mediapicker/Image/ImagePicker$ComperesLevel:Net.Dortatec.MediaPicker.Image.ImagePicker/ComperesLevel",
					"net/dortatec/mediapicker/Image/ImagePicker$Directory:Net.Dortatec.MediaPicker.Image.ImagePicker/Directory",
					"net/dortatec/mediapicker/Image/ImagePicker$Extension:Net.Dortatec.MediaPicker.Image.ImagePicker/Extension",
					"net/dortatec/mediapicker/Image/ImagePicker$Mode:Net.Dortatec.MediaPicker.Image.ImagePicker/Mode",
					"net/dortatec/mediapicker/Image/ImageTags:Net.Dortatec.MediaPicker.Image.ImageTags",
					"net/dortatec/mediapicker/Image/ImageTags$Action:Net.Dortatec.MediaPicker.Image.ImageTags/Action",
					"net/dortatec/mediapicker/Image/ImageTags$IntentCode:Net.Dortatec.MediaPicker.Image.ImageTags/IntentCode",
					"net/dortatec/mediapicker/Image/ImageTags$Tags:Net.Dortatec.MediaPicker.Image.ImageTags/Tags",
				};
			}

			return Lookup (package_net_dortatec_mediapicker_Image_mappings, klass);
		}

		static Type lookup_net_dortatec_mediapicker_Video_package (string klass)
		{
			if (package_net_dortatec_mediapicker_Video_mappings == null) {
				package_net_dortatec_mediapicker_Video_mappings = new string[]{
					"net/dortatec/mediapicker/Video/VideoActivity:Net.Dortatec.MediaPicker.Video.VideoActivity",
					"net/dortatec/mediapicker/Video/VideoPicker:Net.Dortatec.MediaPicker.Video.VideoPicker",
					"net/dortatec/mediapicker/Video/VideoPicker$Builder:Net.Dortatec.MediaPicker.Video.VideoPicker/Builder",
					"net/dortatec/mediapicker/Video/VideoPicker$Directory:Net.Dortatec.MediaPicker.Video.VideoPicker/Directory",
					"net/dortatec/mediapicker/Video/VideoPicker$Extension:Net.Dortatec.MediaPicker.Video.VideoPicker/Extension",
					"net/dortatec/mediapicker/Video/VideoPicker$Mode:Net.Dortatec.MediaPicker.Video.VideoPicker/Mode",
					"net/dortatec/mediapicker/Video/VideoTags:Net.Dortatec.MediaPicker.Video.VideoTags",
					"net/dortatec/mediapicker/Video/VideoTags$Action:Net.Dortatec.MediaPicker.Video.VideoTags/Action",
					"net/dortatec/mediapicker/Video/VideoTags$IntentCode:Net.Dortatec.MediaPicker.Video.VideoTags/IntentCode",
					"net/dortatec/mediapicker/Video/VideoTags$Tags:Net.Dortatec.MediaPicker.Video.VideoTags/Tags",
				};
			}

			return Lookup (package_net_dortatec_mediapicker_Video_mappings, klass);
		}
	}
}
