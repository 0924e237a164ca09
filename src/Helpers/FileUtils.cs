/*
 * An extension on IJSRuntime that passes a filename and the bytes, as Base64 text, to the
 * JavaScript function saveAsFile.
 */
namespace B2BAdmin50.Helpers
{
    #region using

    using Microsoft.JSInterop;
    using System;
    using System.Threading.Tasks;
    #endregion

    public static class FileUtils
    {
        public static ValueTask<object> SaveAs(this IJSRuntime js, string filename, byte[] data) =>
            js.InvokeAsync<object>(
                "saveAsFile",
               filename,
                Convert.ToBase64String(data));
    }
}
