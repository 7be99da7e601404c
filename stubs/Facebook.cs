// Stand-in for the Facebook SDK (Facebook.Unity): ShareLink records the share in FB.Shares and prints it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public static readonly List<string> Shares = new List<string>();

        static FB()
        {
            Engine.Cleared += Shares.Clear;
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL)
        {
            string share = contentTitle + " | " + contentDescription + " | " + contentURL;
            Shares.Add(share);
            Console.WriteLine("Facebook share: " + share);
        }
    }
}
