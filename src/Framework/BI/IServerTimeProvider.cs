namespace Framework.BI
{
    /// <summary>Gives the BI reports the server's clock in milliseconds.</summary>
    public interface IServerTimeProvider
    {
        ulong GetServerTime();
    }
}
