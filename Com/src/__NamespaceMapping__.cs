using System;

delegate void _JniMarshal_PPIIIIIIIL_V (IntPtr jnienv, IntPtr klass, int p0, int p1, int p2, int p3, int p4, int p5, int p6, IntPtr p7);
delegate void _JniMarshal_PPIIIIIIL_V (IntPtr jnienv, IntPtr klass, int p0, int p1, int p2, int p3, int p4, int p5, IntPtr p6);
/// <summary>
/// This delegate matches the Ctl callback: four ints, the byte array as a handle, then length and
/// timeout, with an int result.
/// </summary>
delegate int _JniMarshal_PPIIIILII_I (IntPtr jnienv, IntPtr klass, int p0, int p1, int p2, int p3, IntPtr p4, int p5, int p6);
delegate void _JniMarshal_PPLLIIIII_V (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, int p2, int p3, int p4, int p5, int p6);
