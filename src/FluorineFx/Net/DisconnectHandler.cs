/*
 * Sender-and-EventArgs signature of the same shape as ConnectHandler, used for disconnects.
 */
using System;

namespace FluorineFx.Net
{
    public delegate void DisconnectHandler(object sender, EventArgs e);
}
