/*
 * Bundles a description, a dataset and a feature-value line, with an optional value description,
 * all exposed as read-only properties.
 */
namespace telvedor
{
    public class FeatureInfo
    {
        public string Description { get; }

        public ClsSdo Dataset { get; }

        public ClsDsetFVLine FeatureValueLine { get; }

        public string FeatureValueDescription { get; }

        /// <summary>
        /// Without a value description, this constructor passes an empty string, not null, to the
        /// four-argument constructor.
        /// </summary>
        public FeatureInfo(string description, ClsSdo dataset, ClsDsetFVLine featureValueLine)
            : this(description, dataset, featureValueLine, string.Empty)
        {
        }

        public FeatureInfo(string description, ClsSdo dataset, ClsDsetFVLine featureValueLine, string featureValueDescription)
        {
            Description = description;
            Dataset = dataset;
            FeatureValueLine = featureValueLine;
            FeatureValueDescription = featureValueDescription;
        }
    }
}
