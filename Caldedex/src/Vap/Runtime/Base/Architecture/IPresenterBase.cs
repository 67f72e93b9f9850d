/*
 * Copies values between a view object and a model object by reflection, pairing public properties
 * that have the same name and exactly the same type. A subclass passes both objects to the
 * constructor, which keeps them in the fields the two fill methods share. FillViewFromModel pushes
 * model values into the view and FillModelFromView pulls view values back. Each does nothing
 * unless called with true.
 */
using System;
using System.Reflection;
using Zeta.EnterpriseLibrary.Logging;

namespace Caldedex.Vap.Runtime.Base.Architecture
{
	/// <summary>
	/// Base implementation of a Model-View-Presenter pattern.
	/// </summary>
	public class IPresenterBase
	{
	}

    /// <summary>
    /// Base implementation of a Model-View-Presenter pattern.
    /// </summary>
	public abstract class PresenterBase : IPresenterBase
	{
        #region " Fields "
        
        /// <summary>
        /// Held as object so any view type fits; the fill methods reach its members only through
        /// reflection.
        /// </summary>
        protected object _view;
        protected object _model;
		#endregion

		#region " Methods "
		public abstract void WireUpViewEvents();

        /// <summary>
        /// Fills the view with all data from the model.
        /// </summary>
        public abstract void ShowForm();
        #endregion

		#region " Constructors "

		/// <summary>
		/// Neither argument is checked, so a null view or model makes both fill methods throw at
		/// their first GetType call once called with true.
		/// </summary>
		protected PresenterBase(object view, object model)
            {
			_view = view;
			_model = model;
        }

        public virtual void FillViewFromModel(bool tryJoinViaReflection)
        {
            if (tryJoinViaReflection)
            {
                LogCentral.Current.LogInfo("MVP: Presenter is going to assign properties for view via reflection.");

                foreach (var viewProperty in _view.GetType().GetProperties())
                {
                    if (viewProperty.CanWrite)
                    {
                        var modelProperty = _model.GetType().GetProperty(viewProperty.Name);
                        // The types must be equal, so a view int and a model int? do not pair and
                        // fall through to the warning below.
                        if ((modelProperty != null) && modelProperty.PropertyType.Equals(viewProperty.PropertyType))
                        {
                            if (modelProperty.CanRead)
                            {
                                var value = modelProperty.GetValue(_model, null);

                                // A null model value is skipped, so the view keeps whatever it
                                // already held.
                                if (value != null)
                                {
                                    // For a nullable property the value is converted to the
                                    // underlying type: a model int? holding 5 arrives boxed as int
                                    // 5, is converted to int, and the int? setter accepts it.
                                    var convertedValue = Convert.ChangeType(value, Nullable.GetUnderlyingType(viewProperty.PropertyType) ?? viewProperty.PropertyType);

                                    if (convertedValue != null)
                                    {
                                        viewProperty.SetValue(_view, convertedValue, null);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Logged once for each writable view property that has no same-named,
                            // same-typed model counterpart; the property name is not included in
                            // the message.
                            LogCentral.Current.LogWarn("Possible View/Model difference detected.");
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Mirror of FillViewFromModel, from view to model. Null view values are skipped, so they
        /// never clear a model value.
        /// </summary>
        public virtual void FillModelFromView(bool tryJoinViaReflection)
        {
            if (tryJoinViaReflection)
            {
                LogCentral.Current.LogInfo("MVP: Presenter is going to assign properties for model via reflection.");

                foreach (var viewProperty in _view.GetType().GetProperties())
                {
                    if (viewProperty.CanRead)
                    {
                        var modelProperty = _model.GetType().GetProperty(viewProperty.Name);
                        // Same pairing rule as FillViewFromModel, but here the view property must
                        // be readable and the model property writable.
                        if ((modelProperty != null) && modelProperty.PropertyType.Equals(viewProperty.PropertyType))
                        {
                            if (modelProperty.CanWrite)
                            {
                                var rawValue = viewProperty.GetValue(_view, null);
                                var value = rawValue == null ? null : Convert.ChangeType(rawValue, Nullable.GetUnderlyingType(modelProperty.PropertyType) ?? modelProperty.PropertyType);

                                if (value != null)
                                {
                                    modelProperty.SetValue(_model, value, null);
                                }
                            }
                        }
                        else
                        {
                            LogCentral.Current.LogWarn("Possible View/Model difference detected.");
                        }
                    }
                }
            }
        }
        #endregion
    }
}
