/*
 * Holds a chosen file's path and whether it is an image; IsImage is false unless set.
 */
using System.IO;
using Autofac;
using FormsToolkit;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Objects;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Interfaces
{
    public class FileResult
    {
        public string Path { get; set; }
        public bool IsImage { get; set; } = false;
    }
}
