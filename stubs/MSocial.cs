// Stand-in for the MSocial plug-in: the social network type that the share page is opened with.
namespace MSocial
{
    public class SocialNetwork { }
}
