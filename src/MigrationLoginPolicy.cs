/// <summary>
/// Login policies for migration, numbered from 1, so zero matches none of them.
/// </summary>
public enum MigrationLoginPolicy
{
    ManualLogin = 1,
    PostLogin = 2
}
