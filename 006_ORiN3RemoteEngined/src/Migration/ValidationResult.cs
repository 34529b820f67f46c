/*
 * Outcome of a validation: a ValidationResultType plus a message. The message stays an empty
 * string when the one-argument constructor is used.
 */
namespace ORiN3.RemoteEngined.Migration;

internal class ValidationResult
{
    public ValidationResult(ValidationResultType result)
    {
        this.Result = result;
    }

    public ValidationResult(ValidationResultType result, string message)
    {
        this.Result = result;
        this.Message = message;
    }

    public ValidationResultType Result { get; }
    public string Message { get; } = string.Empty;
}
