/*
 * A Major.Minor pair. ToString gives for example "1.2", and the hash code follows that string.
 */
namespace ORiN3.RemoteEngined.Migration;

internal record MigrationVersion(int Major, int Minor)
{
    public override int GetHashCode() => this.ToString().GetHashCode();
    public override string ToString() => $"{this.Major}.{this.Minor}";
}
