using System;

// Marshal delegate types for the n_* callbacks of Com.Tornerio.IO, beside the ones in
// __NamespaceMapping__.cs. The letters after PP name the parameters after jnienv and this
// (I int, L object reference) and the letter after the last '_' the result (V void, Z bool).
delegate void _JniMarshal_PP_V (IntPtr jnienv, IntPtr klass);
delegate void _JniMarshal_PPL_V (IntPtr jnienv, IntPtr klass, IntPtr p0);
delegate bool _JniMarshal_PPL_Z (IntPtr jnienv, IntPtr klass, IntPtr p0);
delegate bool _JniMarshal_PPLI_Z (IntPtr jnienv, IntPtr klass, IntPtr p0, int p1);
delegate bool _JniMarshal_PPLL_Z (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1);
delegate void _JniMarshal_PPI_V (IntPtr jnienv, IntPtr klass, int p0);
delegate void _JniMarshal_PPIIIII_V (IntPtr jnienv, IntPtr klass, int p0, int p1, int p2, int p3, int p4);
delegate void _JniMarshal_PPIIIIII_V (IntPtr jnienv, IntPtr klass, int p0, int p1, int p2, int p3, int p4, int p5);
delegate void _JniMarshal_PPIIIIL_V (IntPtr jnienv, IntPtr klass, int p0, int p1, int p2, int p3, IntPtr p4);
delegate void _JniMarshal_PPIIIIIL_V (IntPtr jnienv, IntPtr klass, int p0, int p1, int p2, int p3, int p4, IntPtr p5);
