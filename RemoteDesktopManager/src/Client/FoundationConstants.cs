namespace Client
{
    public static class FoundationConstants
    {
        public const string NSDefaultRunLoopMode = "kCFRunLoopDefaultMode";
    }
}
