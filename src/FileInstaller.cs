/*
 * Loads a product configuration from the path stored under ProductConfigPath and lets each of its
 * bindings register itself in the container, in listed order. Any exception during loading or
 * binding is logged, ends the loop early and does not fail the installation.
 */
using System;
using TellaDor.Configuration;
using UnityEngine;
using Zenject;

/// <summary>
/// Installer for instantiate itens from xml file for customization by product.
/// </summary>
public class FileInstaller : Installer
{
    public override void InstallBindings()
    {      
        var config = Container.Resolve<IConfiguration>();
        config.TryGetValue("Configuration_ProductModel", out string productModel);
        config.TryGetValue("ProductConfigPath", out string productConfigPath);
        
        try
        {
            ProductConfiguration productConfiguration = ProductConfiguration.Load(productConfigPath);
            foreach (var binding in productConfiguration.bindings)
            {
                binding.Bind(this.Container);
            }
        }
        catch (Exception exception)
        {
            Debug.LogError(exception.Message);
        }
    }
}
