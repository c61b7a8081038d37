using Xamarin.Forms.Xaml;

// Every XAML file of the app is compiled at build time, not only the classes marked one by one.
[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
