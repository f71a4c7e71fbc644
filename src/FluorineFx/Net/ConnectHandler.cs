/*
 * Standard event signature of a sender and EventArgs, used for connect notifications.
 */
using System;

namespace FluorineFx.Net
{
    public delegate void ConnectHandler(object sender, EventArgs e);
}
