/*
 * Turns Android views into bitmaps and joins bitmaps into combined images. loadBitmapView lays out
 * one view at its current width and returns its drawing cache. getWholeListViewItemsToBitmap does
 * the same for every adapter row of a ListView. mesclaBitmapsBig stacks a list into one tall image
 * scaled to 220 pixels wide, and mesclaBitmaps packs it into pages the size of the display. Both
 * merge methods recycle each input bitmap after drawing it, so callers must not reuse them.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using System;
using System.Collections.Generic;

namespace PDVMobile.Utils
{
    public class ViewBitmapUtil
    {
        /// <summary>
        /// The width is measured exactly and the height is unspecified, so the height wraps the
        /// content. The returned bitmap is the view's own drawing cache.
        /// </summary>
        public static Bitmap loadBitmapView(View childView)
        {
            try
            {                
                // If the view has not been laid out yet, Width is 0 and so is the measured width.
                childView.Measure(View.MeasureSpec.MakeMeasureSpec(childView.Width, MeasureSpecMode.Exactly), View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
                childView.Layout(0, 0, childView.MeasuredWidth, childView.MeasuredHeight);
                childView.DrawingCacheEnabled = true;
                childView.BuildDrawingCache();
                Bitmap bitmap = childView.DrawingCache;

                return bitmap;
            }
            catch (Exception ex)
            {
                // Errors go back to the caller with no toast.
                throw ex;
            }
        }

        /// <summary>
        /// GetView with a null convertView builds a fresh view per position, so rows that are off
        /// screen are captured too.
        /// </summary>
        public static List<Bitmap> getWholeListViewItemsToBitmap(Context context, ListView listView)
        {
            List<Bitmap> bitmapList = new List<Bitmap>();
            try
            {
                int itemscount = listView.Count;               
                for (int i = 0; i < itemscount; i++)
                {
                    View childView = listView.Adapter.GetView(i, null, listView);
                    // Each row takes the ListView's current width.
                    childView.Measure(View.MeasureSpec.MakeMeasureSpec(listView.Width, MeasureSpecMode.Exactly), View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
                    childView.Layout(0, 0, childView.MeasuredWidth, childView.MeasuredHeight);
                    childView.DrawingCacheEnabled = true;
                    childView.BuildDrawingCache();
                    bitmapList.Add(childView.DrawingCache);
                }
            }
            catch (Exception ex)
            {
                // On failure the user gets a toast and the list collected so far is returned.
                ToastAlert.warning(context, ex.Message, GravityFlags.Bottom, ToastLength.Long);
            }
           
            return bitmapList;
        }

        public static List<Bitmap> mesclaBitmapsBig(Context context,List<Bitmap> bmps)
        {
            List<Bitmap> bms = new List<Bitmap>();
            try
            {
                // The metrics are filled only when context is an Activity.
                DisplayMetrics displaymetrics = new DisplayMetrics();
                (context as Activity)?.WindowManager.DefaultDisplay.GetMetrics(displaymetrics);               
                int height = displaymetrics.HeightPixels;
                int width = displaymetrics.WidthPixels;
                int heightAll = 0;
                // The output height is the sum of the inputs. For example, heights 100, 150 and 50
                // give 300.
                foreach (Bitmap b in bmps)
                {
                    heightAll += b.Height; 
                }
                Bitmap result = Bitmap.CreateBitmap(width, heightAll, Bitmap.Config.Argb8888);
                Paint paint = new Paint();
                Canvas canvas = new Canvas(result);
                int i = 0;
                for (int w = 0; w < bmps.Count; w++)
                {
                    Bitmap bmp = bmps[w];
                    // Each bitmap is drawn at the left edge, below the previous one, using the
                    // running offset i.
                    canvas.DrawBitmap(bmp, 0, i, paint);
                    i += bmp.Height;
                    if (bmp != null && !bmp.IsRecycled)
                    {
                        bmp.Recycle();
                        bmp = null;
                    }                    
                }
                // The result is scaled to 220 pixels wide, keeping its shape. For example,
                // 1080x2160 gives a ratio of 0.5 and a height of 440.
                float aspectRatio = result.Width/ (float)result.Height;
                int      heightx = Convert.ToInt32(Math.Round(220f / aspectRatio));
                Bitmap new_result = Bitmap.CreateScaledBitmap(result, 220, heightx, false);
                   // On success the list holds exactly one bitmap.
                   bms.Add(new_result);                   
            }
            catch (Exception ex)
            {
                throw ex;
            }
          

            return bms;
        }

        public static List<Bitmap> mesclaBitmaps(Context context, List<Bitmap> bmps)
        {
            List<Bitmap> bms = new List<Bitmap>();
            try
            {
               

               

                DisplayMetrics displaymetrics = new DisplayMetrics();
                (context as Activity)?.WindowManager.DefaultDisplay.GetMetrics(displaymetrics);
                int height = displaymetrics.HeightPixels;
                int width = displaymetrics.WidthPixels;
                // Each page is display-sized. Space left unused at the bottom stays transparent.
                Bitmap result = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
                Paint paint = new Paint();
                Canvas canvas = new Canvas(result);
                int i = 0;
                for (int w = 0; w < bmps.Count; w++)
                {
                    Bitmap bmp = bmps[w];
                    canvas.DrawBitmap(bmp, 0, i, paint);
                    i += bmp.Height;
                    // nextItemH looks ahead to the next bitmap's height, and is 0 for the last
                    // one.
                    int nextItemH = 0;
                    if ((w + 1) <= bmps.Count - 1)
                    {
                        nextItemH = bmps[w + 1].Height;
                    }
                    // The last bitmap always closes the current page. Otherwise a page closes when
                    // the next bitmap would not fit. For example, with a height of 1920, an offset
                    // of 1800 and a next height of 200, the sum is 2000, so the next bitmap starts
                    // a new page at the top.
                    if (w == (bmps.Count - 1))
                    {
                        bms.Add(result);
                        result = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
                        canvas = new Canvas(result);
                        i = 0;                           
                    }
                    else if (i + nextItemH >= height)
                    {
                        bms.Add(result);
                        result = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
                        canvas = new Canvas(result);
                        i = 0;                     
                    }

                    // Recycling frees the input's pixel memory right after it is drawn.
                    if (bmp != null && !bmp.IsRecycled)
                    {
                        bmp.Recycle();
                        bmp = null;
                    }                   
                }
            }
            catch (Exception ex)
            {
                // On failure the user gets a toast and the pages finished so far are returned.
                ToastAlert.warning(context, ex.Message, GravityFlags.Bottom, ToastLength.Long);
            }
                return bms;
        }
    }
}
