namespace galvorio.Common
{
    /// <summary>
    /// CMessageBox显示的消息名称
    /// </summary>
    public enum CMessageName
    {
        CS_TITLE_ERROR,
        CS_000011,
        CS_000018,
        CS_000035,
        CS_DATABASE_ERROR,
        CS_000037,
        CS_000038,
        CS_000039,
        CS_000040,
        PromptNumValueScope,
        PromptStrLengthScope,
        PromptFormat,
        PromptNoAllowNull,
        PromptNumMinValue,
        PromptNumMaxValue,
        PromptNoEqualValue,
        PromptLessOrEqualError,
        PromptLaterOrEqualError,
        PromptGreaterOrEqualError,
        PromptEarlierOrEqualError,
        PromptLessError,
        PromptLaterError,
        PromptGreaterError,
        PromptEarlierError,
        PromptNoEqualError
    }
}
