/*
 * Switches on a QuestionType and returns a MaterialIcons glyph for each listed type.
 */
using System;
using System.Globalization;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Tools;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Converters
{
    /// <summary>
    /// Icon for the kind of answer a question takes, so the list shows at a glance how each one
    /// is answered.
    /// </summary>
    public class QuestionTypeImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var icons = MaterialIcons.Instance;
            switch (value)
            {
                case QuestionType.Number: return icons.Numeric;
                case QuestionType.DateTime: return icons.Calendar;
                case QuestionType.TimePeriod: return icons.Timer;
                // Selection (one choice) and SelectMany (several choices) get a bulleted list and
                // a checked list, so the two list types can be told apart.
                case QuestionType.Selection: return icons.FormatListBulleted;
                case QuestionType.SelectMany: return icons.FormatListChecks;
                case QuestionType.YesNo: return icons.CheckboxMarkedCircleOutline;
                case QuestionType.Photo: return icons.Camera;
                case QuestionType.File: return icons.Attachment;
                // Any type not listed above, and a null or non-QuestionType value, get the
                // short-text icon.
                default: return icons.TextShort;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
