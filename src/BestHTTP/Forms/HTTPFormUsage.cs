namespace BestHTTP.Forms
{
    /// <summary>
    /// Automatic is zero, so an unset usage lets the form type be chosen automatically.
    /// </summary>
    public enum HTTPFormUsage
    {
        /// <summary>
        /// Automaticaly selects the form type.
        /// 
        /// </summary>
        Automatic,

        /// <summary>
        /// Fields will be Escaped(), and the form's data will be UpdloadStream.
        /// </summary>
        UrlEncoded,

        /// <summary>
        /// The filed's stored in HTTPMultiPartForm's Fields List
        /// </summary>
        Multipart,

        /// <summary>
        /// Use WWWForm stored in HTTPFieldsForm's Fields property.
        /// </summary>
        Unity,
    }
}
