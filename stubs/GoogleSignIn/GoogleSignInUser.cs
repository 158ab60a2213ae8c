// Stand-in for the Google Sign-In plug-in: the signed-in account's details.
using System;

namespace Google
{
    /// <summary>
    /// The account a sign-in returned.
    /// </summary>
    public class GoogleSignInUser
    {
        public string AuthCode { get; set; }

        public string DisplayName { get; set; }

        public string Email { get; set; }

        public string FamilyName { get; set; }

        public string GivenName { get; set; }

        public string IdToken { get; set; }

        public Uri ImageUrl { get; set; }

        public string UserId { get; set; }
    }
}
