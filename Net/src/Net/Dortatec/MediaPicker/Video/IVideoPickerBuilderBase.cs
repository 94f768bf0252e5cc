using System;
using Java.Interop;

using Android.Runtime;

namespace Net.Dortatec.MediaPicker.Video
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='net.dortatec.mediapicker.Video']/interface[@name='VideoPickerBuilderBase']"
	[Register ("net/dortatec/mediapicker/Video/VideoPickerBuilderBase", "", "Net.Dortatec.MediaPicker.Video.IVideoPickerBuilderBaseInvoker")]
	public interface IVideoPickerBuilderBase : IJavaObject, IDisposable
	{

		// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Video']/interface[@name='VideoPickerBuilderBase']/method[@name='build' and count(parameter)=0]"
		[Register ("build", "()Lnet/dortatec/mediapicker/Video/VideoPicker;", "GetBuildHandler:Net.Dortatec.MediaPicker.Video.IVideoPickerBuilderBaseInvoker, MediaPicker")]
		Net.Dortatec.MediaPicker.Video.VideoPicker Build ();

		// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Video']/interface[@name='VideoPickerBuilderBase']/method[@name='directory' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("directory", "(Ljava/lang/String;)Lnet/dortatec/mediapicker/Video/VideoPicker$Builder;", "GetDirectory_Ljava_lang_String_Handler:Net.Dortatec.MediaPicker.Video.IVideoPickerBuilderBaseInvoker, MediaPicker")]
		Net.Dortatec.MediaPicker.Video.VideoPicker.Builder Directory (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Video']/interface[@name='VideoPickerBuilderBase']/method[@name='directory' and count(parameter)=1 and parameter[1][@type='net.dortatec.mediapicker.Video.VideoPicker.Directory']]"
		[Register ("directory", "(Lnet/dortatec/mediapicker/Video/VideoPicker$Directory;)Lnet/dortatec/mediapicker/Video/VideoPicker$Builder;", "GetDirectory_Lnet_dortatec_mediapicker_Video_VideoPicker_Directory_Handler:Net.Dortatec.MediaPicker.Video.IVideoPickerBuilderBaseInvoker, MediaPicker")]
		Net.Dortatec.MediaPicker.Video.VideoPicker.Builder Directory (Net.Dortatec.MediaPicker.Video.VideoPicker.Directory p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Video']/interface[@name='VideoPickerBuilderBase']/method[@name='enableDebuggingMode' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("enableDebuggingMode", "(Z)Lnet/dortatec/mediapicker/Video/VideoPicker$Builder;", "GetEnableDebuggingMode_ZHandler:Net.Dortatec.MediaPicker.Video.IVideoPickerBuilderBaseInvoker, MediaPicker")]
		Net.Dortatec.MediaPicker.Video.VideoPicker.Builder EnableDebuggingMode (bool p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Video']/interface[@name='VideoPickerBuilderBase']/method[@name='extension' and count(parameter)=1 and parameter[1][@type='net.dortatec.mediapicker.Video.VideoPicker.Extension']]"
		[Register ("extension", "(Lnet/dortatec/mediapicker/Video/VideoPicker$Extension;)Lnet/dortatec/mediapicker/Video/VideoPicker$Builder;", "GetExtension_Lnet_dortatec_mediapicker_Video_VideoPicker_Extension_Handler:Net.Dortatec.MediaPicker.Video.IVideoPickerBuilderBaseInvoker, MediaPicker")]
		Net.Dortatec.MediaPicker.Video.VideoPicker.Builder Extension (Net.Dortatec.MediaPicker.Video.VideoPicker.Extension p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='net.dortatec.mediapicker.Video']/interface[@name='VideoPickerBuilderBase']/method[@name='mode' and count(parameter)=1 and parameter[1][@type='net.dortatec.mediapicker.Video.VideoPicker.Mode']]"
		[Register ("mode", "(Lnet/dortatec/mediapicker/Video/VideoPicker$Mode;)Lnet/dortatec/mediapicker/Video/VideoPicker$Builder;", "GetMode_Lnet_dortatec_mediapicker_Video_VideoPicker_Mode_Handler:Net.Dortatec.MediaPicker.Video.IVideoPickerBuilderBaseInvoker, MediaPicker")]
		Net.Dortatec.MediaPicker.Video.VideoPicker.Builder Mode (Net.Dortatec.MediaPicker.Video.VideoPicker.Mode p0);

	}
}
