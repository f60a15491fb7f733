using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    public static class TemplateService
    {
        /// <summary>
        /// A template keeps its name in TemplateName; one saved before it had one goes by its Name.
        /// </summary>
        public static string GetTemplateName(Connection connection)
        {
            return string.IsNullOrEmpty(connection.TemplateName) ? connection.Name : connection.TemplateName;
        }
    }
}
