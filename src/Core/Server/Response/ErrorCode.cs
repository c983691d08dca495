namespace Core.Server.Response
{
    /// <summary>
    /// Server error sysnames that the code checks with ErrorData.ContainCode.
    /// </summary>
    public static class ErrorCode
    {
        public const string USER_INVALID_LOGIN = "user__login_invalid_login";
    }
}
