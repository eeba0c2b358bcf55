/*
 * Scene-bound singleton exposing Instance; its Start callback has an empty body.
 */
using UnityEngine;

public class DialogManager : SingletonDestroyable<DialogManager>
{

    public static DialogManager Instance
    {
        get { return mInstance; }
        set { mInstance = value; }
    }

    void Start()
    {

    }
}
