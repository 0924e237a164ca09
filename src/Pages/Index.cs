namespace B2BAdmin50.Pages
{
    #region using

    using Microsoft.AspNetCore.Components;
    #endregion

    /// <summary>
    /// The portal's start page; it only names the localizer scope of AuthDetails' texts.
    /// </summary>
    public class Index : ComponentBase
    {
    }
}
