// Replacement for the EZGUI UI toolkit: the callback a control calls with each pointer event it takes.
public delegate void EZInputDelegate(ref POINTER_INFO ptr);
