/*
 * Describes a fluent builder for SolnonexImagePicker, where each setter returns the Builder so
 * calls can be chained. Build ends the chain and returns the configured picker.
 */
using System;
using System.IO;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Cryptography.X509Certificates;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Util;
using Android.Support.V4.Content.PM;
using Android.Widget;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using PDVMobile.Activitys;

namespace PDVMobile.Utils
{
    public interface ImagePickerBuilderBase
    {
        SolnonexImagePicker.Builder Mode(SolnonexImagePicker.Mode mode);
        SolnonexImagePicker.Builder ComperesLevel(SolnonexImagePicker.ComperesLevel comperesLevel);
        /// <summary>
        /// Takes minimum width and height values as two separate ints.
        /// </summary>
        SolnonexImagePicker.Builder Scale(int minWidth, int minHeight);
        SolnonexImagePicker Build();
        SolnonexImagePicker.Builder Extension(SolnonexImagePicker.Extension extension);
        SolnonexImagePicker.Builder Directory(string directory);
        SolnonexImagePicker.Builder Type(SolnonexImagePicker.Type type);
    }    
}
