// The start: plays Android's part and no more. It creates the application and calls its OnCreate, then opens the
// launcher activity, and keeps the app running until stopped.
using Android.Runtime;
using GalneVel;

new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer).OnCreate();
new MainActivity().OnCreate();
Thread.Sleep(Timeout.Infinite);
