/*
 * An error as a kind plus text; errorType defaults to General, the enum's zero value.
 */
namespace B2BAdmin.ViewModels.Core
{
    public class ApiError
    {
        public ApiErrorType errorType { get; set; }
        public string message { get; set; }
    }

    public enum ApiErrorType
    {
        General,
        AreaNoExists,
        DuplicateSalesItem,
        DatabaseError,
        JsonError
    }
}
