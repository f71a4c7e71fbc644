/*
 * Data for one popup: header, message, image URL, warning flag and a close callback. IsQueueable
 * starts true, and the other fields default to null or false.
 */
using System;
using UnityEngine;

public class ShowPopupVo
{
    public String Header;
    public bool IsQueueable = true;
    public bool IsWarning;
    public String ImageUrl;
    public String Message;
    public Action CloseCallback;
}
