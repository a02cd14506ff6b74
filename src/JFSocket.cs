/// <summary>
/// Socket connection type held by Server_Miririo.mJFsocket; nothing uses it.
/// </summary>
public class JFSocket
{
}
