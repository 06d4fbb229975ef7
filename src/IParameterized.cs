namespace HelpEditor
{
    /// <summary>
    /// A screen that MainWindow.ShowContent hands a value to.
    /// </summary>
    public interface IParameterized
    {
        void __n05115dad3cd8cf45cf58a8cb(object parameter);
    }
}
