// Replacement for HandyControl's DateTimePicker: a text box that shows and reads the selected time
// in DateTimeFormat.
using System.Globalization;
using System.Windows.Controls;

namespace HandyControl.Controls
{
    public class DateTimePicker : TextBox
    {
        private DateTime? selectedDateTime;

        public string DateTimeFormat { get; set; } = "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        /// Null while the text is not a time in DateTimeFormat.
        /// </summary>
        public DateTime? SelectedDateTime
        {
            get => selectedDateTime;
            set => Text = value?.ToString(DateTimeFormat, CultureInfo.InvariantCulture) ?? "";
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            selectedDateTime = DateTime.TryParseExact(Text, DateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var time)
                ? time : null;
        }
    }
}
