namespace EvvoLor.DataModel
{
    // Parts of a SocialUser's data model; the library keeps them as they are given.
    public class ProfileImage
    {
    }

    public class BackgroundImage
    {
    }

    public class Access
    {
    }

    public class CirclesComponent
    {
    }

    public class JourneysComponent
    {
    }

    public class ContentModerationStatus
    {
    }
}
