using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds the name field and sign-up buttons; both interface calls do nothing.
/// </summary>
public class SignUpManager : MonoBehaviour, ManagerInterface {
	/// <summary>
	/// Campo donde escribirá el nombre.
	/// </summary>
	public InputField input;

	/// <summary>
	/// Botones twitter, facebook y sigte.
	/// </summary>
	public Boton Twitter, Facebook, Continuar;

    public void onBackPress()
    {
        
    }

    public void setParams(Manager manager)
    {
        
    }
}
