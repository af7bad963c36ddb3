// Stand-in for the player sign-in (Facebook login): signs in the local player named by env PLAYER_ID / PLAYER_NAME.
using System;

namespace SignIn
{
    public static class SignInService
    {
        public static void LogIn(Action<string, string> onSignedIn, Action<string> onError)
        {
            var id = Environment.GetEnvironmentVariable("PLAYER_ID");
            if (string.IsNullOrEmpty(id))
            {
                if (onError != null) onError("no player");
                return;
            }
            var name = Environment.GetEnvironmentVariable("PLAYER_NAME");
            if (onSignedIn != null) onSignedIn(id, string.IsNullOrEmpty(name) ? id : name);
        }
    }
}
