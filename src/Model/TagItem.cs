/*
 * Tag rows with a name, a member count kept as text and selection flags; UploadTagItem carries
 * only the name and count.
 */
using System.ComponentModel;

namespace Garmelia.Robot.Model
{
    public class TagItem : INotifyPropertyChanged
    {
        public string TagName { get; set; }

        /// <summary>
        /// JobManager.Add parses this with int.Parse, so it must hold a whole number.
        /// </summary>
        public string TagCount { get; set; }

        public bool IsChecked { get; set; }

        public bool IsCheckAllItem { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
    }
    
    public class UploadTagItem
    {
        public string TagName { get; set; }

        public string TagCount { get; set; }
    }
}
