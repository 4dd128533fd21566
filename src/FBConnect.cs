/*
 * Declares native functions resolved from the app's own statically linked code ("__Internal"), for
 * social login, logout, connection check and posting a message; C# only forwards calls to them.
 */
using UnityEngine;
using System.Runtime.InteropServices;
public class FBConnect
{
    [DllImport ("__Internal")]
    public static extern void Plugin_FaceBookInit();
    [DllImport ("__Internal")]
    public static extern void Plugin_FaceBookLogin();
    [DllImport ("__Internal")]
    public static extern void Plugin_FaceBookLogout();
    [DllImport ("__Internal")]
    public static extern bool Plugin_FaceBookIsConnect();
    [DllImport ("__Internal")]
    public static extern void Plugin_FaceBookSendMessage(string actionLink, string szAttachment);
}
