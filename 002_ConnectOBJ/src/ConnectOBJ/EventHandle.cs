/*
 * Declares two parameterless void delegate types, for connect and disconnect notifications.
 */
namespace ConnectOBJ
{
    //聲明事件類型
    public delegate void ConnectEvent();
    public delegate void DisConnectEvent();

}
