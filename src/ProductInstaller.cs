using UnityEngine;
using Zenject;

/// <summary>
/// Installer para customização dos produtos
/// Este nao faz nada, o inheritance desta classe que faz a maior parte do trabalho
/// </summary>
public class ProductInstaller : MonoInstaller<ProductInstaller>
{
    /// <summary>
    /// Loads the product's installer prefab from Resources, falling back to the default one.
    /// </summary>
    public override void InstallBindings()
    {
        string value;
        JALTALORMonoInstaller.Configuration.TryGetValue("Product_Root", out value);
        // Product_Root takes precedence; Product_Key is read only when the root is missing or
        // empty.
        if (string.IsNullOrEmpty(value)) JALTALORMonoInstaller.Configuration.TryGetValue("Product_Key", out value);

        //LiFT: Strip "PI" string if necessary
        value = (value ?? string.Empty).Replace("PI", string.Empty);

        // Em alguns produtos temos PI e cliente -- evitar erro de prefab nao encontrado
        try
        {
            // A missing prefab throws and is caught below, so the default installer is loaded
            // instead.
            MonoInstaller<ProductInstaller>.InstallFromResource("Installers/" + value + "/ProductInstallerPrefab", Container);
        }
        catch
        {
            Debug.Log("No hay instalador personalizado para el producto " + value);
            MonoInstaller<ProductInstaller>.InstallFromResource("Installers/Default/ProductInstallerPrefab", Container);
        }
    }
}
