namespace Daldevel.Hub.Interoperability.Common
{
    public enum PasswordQualityEstimator
    {
        Block
    }
}
