namespace Framework
{
    /// <summary>
    /// The wire cipher NetManager.Rc4Cipher names. No job sets or calls it: the frames travel in
    /// the clear (see NetFrame), so it has no members.
    /// </summary>
    public sealed class RC4Cipher { }
}
