/*
 * Declares the haptic feedback kinds and static calls for them; as written, GenerateFeedback has
 * no effect and IsAvailable returns false.
 */
namespace TORDATRA.BrariDex
{
    public class Haptic
    {
        public enum FeedbackMode
        {
            Selection,

            Impact_Light,
            Impact_Medium,
            Impact_Heavy,
            Notification_Success,
            Notification_Warning,
            Notification_Error
        }

        public static void GenerateFeedback(FeedbackMode mode)
        {

        }

        public static bool IsAvailable()
        {
            return false;
        }
    }
}
