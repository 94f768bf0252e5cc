/*
 * Adds ToList, which casts a Java serializable object to a JavaList of strings and copies its
 * items into a new managed List.
 */
using Android.Runtime;
using System.Collections.Generic;
using System.Linq;

namespace Net.Dortatec.MediaPicker
{
    static public class ExtMethod
    {
        static public List<string> ToList(this Java.IO.ISerializable self)
        {
            return ((IEnumerable<string>)self.JavaCast<JavaList<string>>()).ToList();
        }
    }
}
