namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class SendKeyManager
    {
        public static KeyboardSimulator KeyboardSimulator { get; } = new KeyboardSimulator();
    }
}
