// Stand-in for FluorineFx's FluorineFx.ExceptionASO: an exception carried as an ActionScript object.
using System;

namespace FluorineFx
{
    public class ExceptionASO : ASObject
    {
        public ExceptionASO(Exception exception)
        {
            this["message"] = exception.Message;
            this["type"] = exception.GetType().FullName;
        }
    }
}
