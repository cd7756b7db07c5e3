namespace ElineApp.common
{
    /// <summary>
    /// What a command works on; each command casts it to the context it needs.
    /// </summary>
    interface IContext
    {
    }
}
