/// <summary>
/// The app's pages. Each value needs a UIPage in UIManager.pages.
/// </summary>
public enum Page
{
    Home,
    Tutorials,
    Painting,
    Settings,
    Art,
    Privacy_Policy,
    Terms_of_Use,
    Developer,
    Help,
    Galleries,
    Documentary,
    _Share,
    Share,
    Permissions,
    Credits
}
