// Stand-in for the host's plug-in SDK: an item of test content that a plug-in hands its base class.
namespace XHEPluginsCommon.ForTests
{
    public class TestContentItem
    {
    }
}
