/*
 * An empty component: it takes no parameters and renders no markup.
 */
namespace B2BAdmin50.Components
{
    #region using

    using Microsoft.AspNetCore.Components;
    #endregion

    public class InputWatcher : ComponentBase
    {
    }
}
