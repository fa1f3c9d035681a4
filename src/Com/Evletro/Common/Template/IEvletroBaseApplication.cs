namespace Com.Evletro.Common.Template
{
    /// <summary>The hooks an app gives the framework while it starts.</summary>
    public interface IEvletroBaseApplication
    {
        void ResetSettings();

        void SetCustomizedControls();

        void OverridePages();
    }
}
