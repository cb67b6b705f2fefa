/// <summary>
/// A manager of a scene or panel: the Manager sets it up and sends it the back key.
/// </summary>
public interface ManagerInterface {
    /// <summary>
    /// Back button action.
    /// </summary>
    void onBackPress ();

    /// <summary>
    /// Sets up the manager with the scene's Manager.
    /// </summary>
    void setParams (Manager manager);
}
