// Stand-in for the host's representation workspace extension (geodatabase): the representation classes of the feature
// classes of a GdbStore. A feature class has at most one here, kept with its class (its name and rule ID field); its
// rules are the coded value domain of the rule ID field (GdbRepresentationClass). CreateRepresentationClass makes one
// as the host's does: the rule ID field with its domain of rules is added to the feature class.
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Geodatabase
{
    public class GdbRepresentationWorkspaceExtension : IRepresentationWorkspaceExtension
    {
        /// <summary>The extension's class id, which FindExtension is asked for.</summary>
        public const string CLSID = "{FD05270A-8E0B-4823-9DEE-F149347C32B6}";

        private readonly GdbWorkspace m_workspace;

        public GdbRepresentationWorkspaceExtension(GdbWorkspace workspace)
        {
            m_workspace = workspace;
        }

        private static GdbClassDef DefOf(IFeatureClass featureClass)
        {
            GdbTable table = featureClass as GdbTable;
            return table == null ? null : table.Def;
        }

        public bool get_FeatureClassHasRepresentations(IFeatureClass FeatureClass)
        {
            GdbClassDef def = DefOf(FeatureClass);
            return def != null && def.RepresentationName != null;
        }

        public IEnumDatasetName get_FeatureClassRepresentationNames(IFeatureClass FeatureClass)
        {
            GdbClassDef def = DefOf(FeatureClass);
            return new GdbEnum(def == null || def.RepresentationName == null ? new object[0]
                : new object[] { new GdbName(m_workspace, def.RepresentationName, esriDatasetType.esriDTRepresentationClass) });
        }

        /// <summary>Opens a representation class of the store by name.</summary>
        public static IRepresentationClass Open(GdbWorkspace workspace, string name)
        {
            foreach (GdbClassDef def in workspace.Store.Classes.Values)
                if (string.Equals(def.RepresentationName, name, StringComparison.OrdinalIgnoreCase))
                    return new GdbRepresentationClass(workspace.OpenFeatureClass(def.Name), def.RepresentationName, def.RuleIDFieldName);
            throw new COMException("Representation class not found: " + name, unchecked((int)0x80040351));
        }

        /// <summary>Creates the representation class of a feature class with the rules given: an integer rule ID field
        /// with a coded value domain named after the representation, one code a rule.</summary>
        public IRepresentationClass CreateRepresentationClass(IFeatureClass FeatureClass, string Name, string RuleIDFieldName, IRepresentationRules Rules)
        {
            GdbClassDef def = DefOf(FeatureClass);
            if (def == null) throw new COMException("Not a feature class of the store.", unchecked((int)0x80040351));
            if (def.RepresentationName != null) throw new COMException("The feature class has a representation class.", unchecked((int)0x80040352));
            CodedValueDomainClass domain = new CodedValueDomainClass();
            domain.Name = Name + "_Rules";
            domain.FieldType = esriFieldType.esriFieldTypeInteger;
            m_workspace.Store.Domains[domain.Name] = domain;
            if (FeatureClass.FindField(RuleIDFieldName) < 0)
                m_workspace.Store.AddField(def, FieldClass.Make(RuleIDFieldName, esriFieldType.esriFieldTypeInteger, 4));
            def.Fields[def.FindField(RuleIDFieldName)].Domain = domain;
            def.RepresentationName = Name;
            def.RuleIDFieldName = RuleIDFieldName;
            GdbRepresentationClass representation = new GdbRepresentationClass(FeatureClass, Name, RuleIDFieldName);
            representation.RepresentationRules = Rules;
            m_workspace.Store.SchemaChanged();
            return representation;
        }
    }
}
