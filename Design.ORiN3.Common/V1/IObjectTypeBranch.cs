namespace Design.ORiN3.Common.V1
{
    /// <summary>
    /// One case per ORiN3 object type; the object-type switcher calls exactly one of them, and a type it
    /// cannot map goes to CaseOfError.
    /// </summary>
    public interface IObjectTypeBranch
    {
        void CaseOfProviderRoot();
        void CaseOfController();
        void CaseOfModule();
        void CaseOfVariable();
        void CaseOfFile();
        void CaseOfStream();
        void CaseOfEvent();
        void CaseOfJob();
        void CaseOfError();
    }
}
