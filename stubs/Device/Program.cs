// Stand-in for the phone that starts the app: it hands the app's assembly to the device host, which reads commands
// on standard input and prints the screen after each. The interop assembly is loaded first, as the phone's runtime
// has every assembly of the app, so the host registers its Java type map too.
System.Reflection.Assembly.Load("JavaInterop");
Android.Host.Device.Run(typeof(ZenreVik.Droid.MainApplication).Assembly, System.Console.In, System.Console.Out);
