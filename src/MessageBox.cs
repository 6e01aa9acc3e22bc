/*
 * Records the last box opened, with its type and message, and logs it; Show opens a box with an
 * empty message.
 */
using UnityEngine;

public class MessageBox
{
    public static MessageBox INSTANCE = new MessageBox();

    public enum Type
    {
        CALLBACK
    }

    public bool isOpen;
    public int type;
    public string msg;

    public void Show(int type, int a, int b, int c)
    {
        Open(type, "");
    }

    public void ShowWithMsg(Type type, int a, int b, int c, string msg)
    {
        Open((int)type, msg);
    }

    private void Open(int type, string msg)
    {
        isOpen = true;
        // Tests read type and msg to see which reward or unlock opened the box.
        this.type = type;
        this.msg = msg;
        Debug.Log("+++ MessageBox type: " + type + " msg: " + msg);
    }
}
