using UnityEngine;

namespace dq.LogSystem
{
    public static class LogManager
    {
        public static void OnLog(string message, bool isShow)
        {
            // Messages with isShow false are dropped, not kept.
            if (isShow)
            {
                Debug.Log(message);
            }
        }
    }
}
