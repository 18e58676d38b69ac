// Part of the replacement for DevExpress.Data.Filtering (see README): the criteria the project builds.
namespace DevExpress.Data.Filtering
{
    public abstract class CriteriaOperator { }

    /// <summary>A member equal to a value.</summary>
    public class BinaryOperator : CriteriaOperator
    {
        public BinaryOperator(string propertyName, object value)
        {
            PropertyName = propertyName;
            Value = value;
        }

        public string PropertyName { get; }
        public object Value { get; }
    }
}
