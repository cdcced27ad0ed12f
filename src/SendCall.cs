namespace PocketCallBouncer
{
    /// <summary>
    /// How a blocked call is dropped: hung up unanswered, so it goes to voicemail, or answered
    /// then hung up.
    /// </summary>
    public enum SendCall
    {
        VoiceMail,
        AnswerAndDrop
    }
}
