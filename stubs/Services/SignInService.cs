// Stand-in for the player sign-in (Facebook login): signs in the local player named by env PLAYER_ID / PLAYER_NAME.
using System;

namespace SignIn
{
    public static class SignInService
    {
        public static bool IsSignedIn;
        public static string UserId;
        public static string UserName;

        public static void LogIn(Action<string, string> onSignedIn, Action<string> onError)
        {
            var id = Environment.GetEnvironmentVariable("PLAYER_ID");
            if (string.IsNullOrEmpty(id))
            {
                IsSignedIn = false;
                if (onError != null) onError("no player");
                return;
            }
            var name = Environment.GetEnvironmentVariable("PLAYER_NAME");
            UserId = id;
            UserName = string.IsNullOrEmpty(name) ? id : name;
            IsSignedIn = true;
            if (onSignedIn != null) onSignedIn(UserId, UserName);
        }
    }
}
