// Stand-in for the SAPI speech engine's COM types (SpeechLib) that the reminder popup uses to read
// reminders aloud: the same members, and nothing is spoken.
namespace SpeechLib
{
    public enum SpeechVoiceSpeakFlags
    {
        SVSFDefault = 0,
        SVSFlagsAsync = 1
    }

    /// <summary>A voice installed on the machine.</summary>
    public class SpObjectToken
    {
    }

    /// <summary>The installed voices.</summary>
    public class ISpeechObjectTokens
    {
        public SpObjectToken Item(int index)
        {
            return new SpObjectToken();
        }
    }

    public interface SpVoice
    {
        int Volume { get; set; }
        SpObjectToken Voice { get; set; }
        int Speak(string text, SpeechVoiceSpeakFlags flags);
        void Pause();
        ISpeechObjectTokens GetVoices(string requiredAttributes, string optionalAttributes);
    }

    public class SpVoiceClass : SpVoice
    {
        public int Volume { get; set; }
        public SpObjectToken Voice { get; set; }

        public int Speak(string text, SpeechVoiceSpeakFlags flags)
        {
            return 0;
        }

        public void Pause()
        {
        }

        public ISpeechObjectTokens GetVoices(string requiredAttributes, string optionalAttributes)
        {
            return new ISpeechObjectTokens();
        }
    }
}
