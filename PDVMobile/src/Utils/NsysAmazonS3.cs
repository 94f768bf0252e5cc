// Second S3 client name used by the prospect list (only Delete); the same storage client.
// Namespace PDVMobile so that PDVMobile.Adapters sees it without a using.
namespace PDVMobile
{
    public class NsysAmazonS3 : Utils.TelvarenAmazonS3
    {
        public NsysAmazonS3(string bucket) : base(bucket)
        {
        }
    }
}
