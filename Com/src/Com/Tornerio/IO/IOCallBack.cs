/*
 * Declares the managed side of a Java callback interface with two no-argument void methods. The
 * Register attributes map each method to its Java name and ()V signature and name
 * IOCallBackInvoker as the wrapper used for Java-side implementations.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Tornerio.IO {
	[global::Android.Runtime.Register ("com/tornerio/io/IOCallBack", "", "Com.Tornerio.IO.IOCallBackInvoker")]
	public interface IOCallBack : IJavaObject, IDisposable, IJavaPeerable {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tornerio.io']/interface[@name='IOCallBack']/method[@name='OnClose' and count(parameter)=0]"
		[Register ("OnClose", "()V", "GetOnCloseHandler:Com.Tornerio.IO.IOCallBackInvoker, PrintersLibs")]
		void OnClose ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tornerio.io']/interface[@name='IOCallBack']/method[@name='OnOpen' and count(parameter)=0]"
		[Register ("OnOpen", "()V", "GetOnOpenHandler:Com.Tornerio.IO.IOCallBackInvoker, PrintersLibs")]
		void OnOpen ();

	}
}
