namespace Galvolix.CommonUtilities.Prompt
{
    /// <summary>
    /// Result of PasswordPrompt.InputPassword: Canceled when Escape was pressed.
    /// </summary>
    public interface IPasswordInputResultData
    {
        bool Canceled { get; }

        string Password { get; }
    }
}
