/*
 * Marks entity path properties whose files are removed when the entry is deleted.
 */
namespace VELMELIN.Particles.WebAPI.Services.ContainerManagementService.ReportStorage;

#region Usings

using System;

#endregion

[AttributeUsage(AttributeTargets.Property, Inherited = false)]
public sealed class DeletableAttribute : Attribute
{
    
}
