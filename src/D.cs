using UnityEngine;

// Debug log of the parts joined by spaces.
public static class D
{
    public static void Log(params object[] args)
    {
        Debug.Log(string.Join(" ", args));
    }
}
