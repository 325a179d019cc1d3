// Stand-in for Unity's PlayerPrefsException: the prefs file could not be written.
using System;

namespace UnityEngine
{
    public class PlayerPrefsException : Exception
    {
        public PlayerPrefsException(string error) : base(error) { }
    }
}
