using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace EvvoLor.DataModel
{
    #region Attributes

    /// <summary>
    /// MELSANOR types must be distinguished by a name. This attribute must be applied to every MelsanorObject subtype.
    /// <para>For example if you wish to create an Car object, then make the class Car derive from MelsanorObject, and put this attribute over the class declaration with the name parameter set to "car".
    /// Case is ignored.</para>
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class MelsanorTypeAttribute : Attribute
    {
        /// <summary>
        /// The name is stored exactly as given. The documented rule that case is ignored must be
        /// applied by whoever reads Name.
        /// </summary>
        private string _name;
        public MelsanorTypeAttribute(string name)
        {
            // Null or duplicate names are not checked here.
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }
    }

    /// <summary>
    /// Applies on MelsanorObject-derived classes. If not specified, the class will support soft delete.
    /// Usage: to indicate that a class does NOT support soft delete - such that all MelsanorObjects of
    /// that class will be hard deleted from the backend. Specify the parameter as 'false'
    /// <para>[MelsanorSoftDelete(false)]</para>
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class MelsanorSoftDeleteAttribute : Attribute
    {
        /// <summary>
        /// Without this attribute a class supports soft delete. With [MelsanorSoftDelete(false)],
        /// objects of that class are hard deleted from the backend.
        /// </summary>
        private bool _softDelete;
        public MelsanorSoftDeleteAttribute(bool softDelete)
        {
            _softDelete = softDelete;
        }

        public bool SupportsSoftDelete
        {
            get { return _softDelete; }
        }
    }

    /// <summary>
    /// <para>Indicates that the Property attribute in JSON metadata is marked as  required.</para>
    /// Applies on public instance properties (non-ref non-primitives, those lists are automatically
    /// excluded from this requirement.
    /// <para>Usage:</para>
    /// <para>[MelsanorReferenceAttribute]
    /// [MelsanorRequiredProperty]
    /// public Account owner { get; set; }</para>
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class MelsanorRequiredPropertyAttribute : Attribute
    {
    }
    #endregion
}
