// Stand-in for the PlayFab client SDK: the error a failed call hands to its error callback.
namespace PlayFab
{
    public enum PlayFabErrorCode
    {
        Unknown,
        ServiceUnavailable,
        InvalidParams,
        AccountNotFound,
        InvalidEmailOrPassword,
        NotAuthenticated,
        InvalidSessionTicket,
        AuthTokenExpired
    }

    public class PlayFabError
    {
        public string ApiEndpoint;
        public int HttpCode;
        public string HttpStatus;
        public PlayFabErrorCode Error;
        public string ErrorMessage;

        public string GenerateErrorReport()
        {
            return ApiEndpoint + ": " + HttpCode + " " + HttpStatus + " " + Error + ": " + ErrorMessage;
        }

        public override string ToString()
        {
            return GenerateErrorReport();
        }
    }
}
