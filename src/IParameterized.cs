namespace HelpEditor
{
    /// <summary>
    /// A screen that MainWindow.ShowContent hands a value to.
    /// </summary>
    public interface IParameterized
    {
        void SetParameter(object parameter);
    }
}
