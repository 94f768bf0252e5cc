using System;
using Java.Interop;

using Android.Runtime;

namespace Net.Dortatec.MediaPicker.Image
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/interface[@name='ImagePickerBuilderBase']"
	[Register ("net/dortatec/mediapicker/Image/ImagePickerBuilderBase", "", "Net.Dortatec.MediaPicker.Image.IImagePickerBuilderBaseInvoker")]
	public interface IImagePickerBuilderBase : IJavaObject, IDisposable
	{

		// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/interface[@name='ImagePickerBuilderBase']/method[@name='allowMultipleImages' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("allowMultipleImages", "(Z)Lnet/dortatec/mediapicker/Image/ImagePicker$Builder;", "GetAllowMultipleImages_ZHandler:Net.Dortatec.MediaPicker.Image.IImagePickerBuilderBaseInvoker, MediaPicker")]
		Net.Dortatec.MediaPicker.Image.ImagePicker.Builder AllowMultipleImages (bool p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/interface[@name='ImagePickerBuilderBase']/method[@name='allowOnlineImages' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("allowOnlineImages", "(Z)Lnet/dortatec/mediapicker/Image/ImagePicker$Builder;", "GetAllowOnlineImages_ZHandler:Net.Dortatec.MediaPicker.Image.IImagePickerBuilderBaseInvoker, MediaPicker")]
		Net.Dortatec.MediaPicker.Image.ImagePicker.Builder AllowOnlineImages (bool p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/interface[@name='ImagePickerBuilderBase']/method[@name='build' and count(parameter)=0]"
		[Register ("build", "()Lnet/dortatec/mediapicker/Image/ImagePicker;", "GetBuildHandler:Net.Dortatec.MediaPicker.Image.IImagePickerBuilderBaseInvoker, MediaPicker")]
		Net.Dortatec.MediaPicker.Image.ImagePicker Build ();

		// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/interface[@name='ImagePickerBuilderBase']/method[@name='compressLevel' and count(parameter)=1 and parameter[1][@type='net.dortatec.mediapicker.Image.ImagePicker.ComperesLevel']]"
		[Register ("compressLevel", "(Lnet/dortatec/mediapicker/Image/ImagePicker$ComperesLevel;)Lnet/dortatec/mediapicker/Image/ImagePicker$Builder;", "GetCompressLevel_Lnet_dortatec_mediapicker_Image_ImagePicker_ComperesLevel_Handler:Net.Dortatec.MediaPicker.Image.IImagePickerBuilderBaseInvoker, MediaPicker")]
		Net.Dortatec.MediaPicker.Image.ImagePicker.Builder CompressLevel (Net.Dortatec.MediaPicker.Image.ImagePicker.ComperesLevel p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/interface[@name='ImagePickerBuilderBase']/method[@name='directory' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("directory", "(Ljava/lang/String;)Lnet/dortatec/mediapicker/Image/ImagePicker$Builder;", "GetDirectory_Ljava_lang_String_Handler:Net.Dortatec.MediaPicker.Image.IImagePickerBuilderBaseInvoker, MediaPicker")]
		Net.Dortatec.MediaPicker.Image.ImagePicker.Builder Directory (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/interface[@name='ImagePickerBuilderBase']/method[@name='directory' and count(parameter)=1 and parameter[1][@type='net.dortatec.mediapicker.Image.ImagePicker.Directory']]"
		[Register ("directory", "(Lnet/dortatec/mediapicker/Image/ImagePicker$Directory;)Lnet/dortatec/mediapicker/Image/ImagePicker$Builder;", "GetDirectory_Lnet_dortatec_mediapicker_Image_ImagePicker_Directory_Handler:Net.Dortatec.MediaPicker.Image.IImagePickerBuilderBaseInvoker, MediaPicker")]
		Net.Dortatec.MediaPicker.Image.ImagePicker.Builder Directory (Net.Dortatec.MediaPicker.Image.ImagePicker.Directory p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/interface[@name='ImagePickerBuilderBase']/method[@name='enableDebuggingMode' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("enableDebuggingMode", "(Z)Lnet/dortatec/mediapicker/Image/ImagePicker$Builder;", "GetEnableDebuggingMode_ZHandler:Net.Dortatec.MediaPicker.Image.IImagePickerBuilderBaseInvoker, MediaPicker")]
		Net.Dortatec.MediaPicker.Image.ImagePicker.Builder EnableDebuggingMode (bool p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/interface[@name='ImagePickerBuilderBase']/method[@name='extension' and count(parameter)=1 and parameter[1][@type='net.dortatec.mediapicker.Image.ImagePicker.Extension']]"
		[Register ("extension", "(Lnet/dortatec/mediapicker/Image/ImagePicker$Extension;)Lnet/dortatec/mediapicker/Image/ImagePicker$Builder;", "GetExtension_Lnet_dortatec_mediapicker_Image_ImagePicker_Extension_Handler:Net.Dortatec.MediaPicker.Image.IImagePickerBuilderBaseInvoker, MediaPicker")]
		Net.Dortatec.MediaPicker.Image.ImagePicker.Builder Extension (Net.Dortatec.MediaPicker.Image.ImagePicker.Extension p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/interface[@name='ImagePickerBuilderBase']/method[@name='mode' and count(parameter)=1 and parameter[1][@type='net.dortatec.mediapicker.Image.ImagePicker.Mode']]"
		[Register ("mode", "(Lnet/dortatec/mediapicker/Image/ImagePicker$Mode;)Lnet/dortatec/mediapicker/Image/ImagePicker$Builder;", "GetMode_Lnet_dortatec_mediapicker_Image_ImagePicker_Mode_Handler:Net.Dortatec.MediaPicker.Image.IImagePickerBuilderBaseInvoker, MediaPicker")]
		Net.Dortatec.MediaPicker.Image.ImagePicker.Builder Mode (Net.Dortatec.MediaPicker.Image.ImagePicker.Mode p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Image']/interface[@name='ImagePickerBuilderBase']/method[@name='scale' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[Register ("scale", "(II)Lnet/dortatec/mediapicker/Image/ImagePicker$Builder;", "GetScale_IIHandler:Net.Dortatec.MediaPicker.Image.IImagePickerBuilderBaseInvoker, MediaPicker")]
		Net.Dortatec.MediaPicker.Image.ImagePicker.Builder Scale (int p0, int p1);

	}
}
