<?xml version="1.0" encoding="utf-8"?>
<GdbStore kind="FileGDB" nextClassId="9">
  <Domains />
  <FeatureDatasets />
  <Classes>
    <Class name="Navaids" featureClass="true" id="1" nextOid="2" featureType="esriFTSimple" alias="Navaids" oidField="OBJECTID" shapeField="SHAPE" configKeyword="">
      <Field name="OBJECTID" type="esriFieldTypeOID" length="0" precision="0" scale="0" nullable="false" required="true" editable="false" alias="OBJECTID" />
      <Field name="SHAPE" type="esriFieldTypeGeometry" length="0" precision="0" scale="0" nullable="true" required="false" editable="true" alias="SHAPE" geometryType="esriGeometryPoint" hasZ="false" hasM="false" spatialReference="SR;GCS;4326;NaN;NaN;NaN;NaN;NaN;NaN;-100000;900719825474.09912;0.0001;0.001;-100000;900719825474.09912;0.0001;0.001;GEOGCS[&quot;GCS_WGS_1984&quot;,DATUM[&quot;D_WGS_1984&quot;,SPHEROID[&quot;WGS_1984&quot;,6378137,298.257223563]],PRIMEM[&quot;Greenwich&quot;,0.0],UNIT[&quot;Degree&quot;,0.017453292519943295]]" />
      <Field name="IDENT" type="esriFieldTypeString" length="50" precision="0" scale="0" nullable="true" required="false" editable="true" alias="IDENT" />
      <Field name="MAPID" type="esriFieldTypeInteger" length="0" precision="0" scale="0" nullable="true" required="false" editable="true" alias="MAPID" />
    </Class>
    <Class name="Grids" featureClass="true" id="2" nextOid="1" featureType="esriFTSimple" alias="Grids" oidField="OBJECTID" shapeField="SHAPE" configKeyword="">
      <Field name="OBJECTID" type="esriFieldTypeOID" length="0" precision="0" scale="0" nullable="false" required="true" editable="false" alias="OBJECTID" />
      <Field name="SHAPE" type="esriFieldTypeGeometry" length="0" precision="0" scale="0" nullable="true" required="false" editable="true" alias="SHAPE" geometryType="esriGeometryPolyline" hasZ="false" hasM="false" spatialReference="SR;GCS;4326;NaN;NaN;NaN;NaN;NaN;NaN;-100000;900719825474.09912;0.0001;0.001;-100000;900719825474.09912;0.0001;0.001;GEOGCS[&quot;GCS_WGS_1984&quot;,DATUM[&quot;D_WGS_1984&quot;,SPHEROID[&quot;WGS_1984&quot;,6378137,298.257223563]],PRIMEM[&quot;Greenwich&quot;,0.0],UNIT[&quot;Degree&quot;,0.017453292519943295]]" />
      <Field name="fc_subtype" type="esriFieldTypeInteger" length="0" precision="0" scale="0" nullable="true" required="false" editable="true" alias="fc_subtype" />
      <Field name="MAPID" type="esriFieldTypeInteger" length="0" precision="0" scale="0" nullable="true" required="false" editable="true" alias="MAPID" />
    </Class>
    <Class name="PL_DataModel" featureClass="false" id="3" nextOid="2" featureType="esriFTSimple" alias="PL_DataModel" oidField="OBJECTID" configKeyword="">
      <Field name="OBJECTID" type="esriFieldTypeOID" length="0" precision="0" scale="0" nullable="false" required="true" editable="false" alias="OBJECTID" />
      <Field name="NAME" type="esriFieldTypeString" length="50" precision="0" scale="0" nullable="true" required="false" editable="true" alias="NAME" />
    </Class>
    <Class name="PL_DataModelVersion" featureClass="false" id="4" nextOid="2" featureType="esriFTSimple" alias="PL_DataModelVersion" oidField="OBJECTID" configKeyword="">
      <Field name="OBJECTID" type="esriFieldTypeOID" length="0" precision="0" scale="0" nullable="false" required="true" editable="false" alias="OBJECTID" />
      <Field name="MODELID" type="esriFieldTypeInteger" length="0" precision="0" scale="0" nullable="true" required="false" editable="true" alias="MODELID" />
      <Field name="MAJOR" type="esriFieldTypeInteger" length="0" precision="0" scale="0" nullable="true" required="false" editable="true" alias="MAJOR" />
      <Field name="MINOR" type="esriFieldTypeInteger" length="0" precision="0" scale="0" nullable="true" required="false" editable="true" alias="MINOR" />
      <Field name="EDITION" type="esriFieldTypeInteger" length="0" precision="0" scale="0" nullable="true" required="false" editable="true" alias="EDITION" />
      <Field name="REVISION" type="esriFieldTypeInteger" length="0" precision="0" scale="0" nullable="true" required="false" editable="true" alias="REVISION" />
    </Class>
    <Class name="PD_DataModelVersion" featureClass="false" id="5" nextOid="2" featureType="esriFTSimple" alias="PD_DataModelVersion" oidField="OBJECTID" configKeyword="">
      <Field name="OBJECTID" type="esriFieldTypeOID" length="0" precision="0" scale="0" nullable="false" required="true" editable="false" alias="OBJECTID" />
      <Field name="MODELVERSIONID" type="esriFieldTypeInteger" length="0" precision="0" scale="0" nullable="true" required="false" editable="true" alias="MODELVERSIONID" />
    </Class>
    <Class name="SoundingsP" featureClass="true" id="6" nextOid="2" featureType="esriFTSimple" alias="SoundingsP" oidField="OBJECTID" shapeField="SHAPE" configKeyword="">
      <Field name="OBJECTID" type="esriFieldTypeOID" length="0" precision="0" scale="0" nullable="false" required="true" editable="false" alias="OBJECTID" />
      <Field name="SHAPE" type="esriFieldTypeGeometry" length="0" precision="0" scale="0" nullable="true" required="false" editable="true" alias="SHAPE" geometryType="esriGeometryPoint" hasZ="false" hasM="false" spatialReference="SR;GCS;4326;NaN;NaN;NaN;NaN;NaN;NaN;-100000;900719825474.09912;0.0001;0.001;-100000;900719825474.09912;0.0001;0.001;GEOGCS[&quot;GCS_WGS_1984&quot;,DATUM[&quot;D_WGS_1984&quot;,SPHEROID[&quot;WGS_1984&quot;,6378137,298.257223563]],PRIMEM[&quot;Greenwich&quot;,0.0],UNIT[&quot;Degree&quot;,0.017453292519943295]]" />
      <Field name="RuleID" type="esriFieldTypeInteger" length="0" precision="0" scale="0" nullable="true" required="false" editable="true" alias="RuleID" />
    </Class>
    <Class name="SoundingsPAnno" featureClass="true" id="7" nextOid="2" featureType="esriFTAnnotation" alias="SoundingsPAnno" oidField="OBJECTID" shapeField="SHAPE" configKeyword="">
      <Field name="OBJECTID" type="esriFieldTypeOID" length="0" precision="0" scale="0" nullable="false" required="true" editable="false" alias="OBJECTID" />
      <Field name="SHAPE" type="esriFieldTypeGeometry" length="0" precision="0" scale="0" nullable="true" required="false" editable="true" alias="SHAPE" geometryType="esriGeometryPolygon" hasZ="false" hasM="false" spatialReference="SR;GCS;4326;NaN;NaN;NaN;NaN;NaN;NaN;-100000;900719825474.09912;0.0001;0.001;-100000;900719825474.09912;0.0001;0.001;GEOGCS[&quot;GCS_WGS_1984&quot;,DATUM[&quot;D_WGS_1984&quot;,SPHEROID[&quot;WGS_1984&quot;,6378137,298.257223563]],PRIMEM[&quot;Greenwich&quot;,0.0],UNIT[&quot;Degree&quot;,0.017453292519943295]]" />
      <Field name="FeatureID" type="esriFieldTypeInteger" length="0" precision="0" scale="0" nullable="true" required="false" editable="true" alias="FeatureID" />
      <Field name="AnnotationClassID" type="esriFieldTypeInteger" length="0" precision="0" scale="0" nullable="true" required="false" editable="true" alias="AnnotationClassID" />
      <Field name="SymbolID" type="esriFieldTypeInteger" length="0" precision="0" scale="0" nullable="true" required="false" editable="true" alias="SymbolID" />
      <Field name="Status" type="esriFieldTypeInteger" length="0" precision="0" scale="0" nullable="true" required="false" editable="true" alias="Status" />
      <Field name="Bold" type="esriFieldTypeInteger" length="0" precision="0" scale="0" nullable="true" required="false" editable="true" alias="Bold" />
      <Field name="Italic" type="esriFieldTypeInteger" length="0" precision="0" scale="0" nullable="true" required="false" editable="true" alias="Italic" />
      <Field name="Underline" type="esriFieldTypeInteger" length="0" precision="0" scale="0" nullable="true" required="false" editable="true" alias="Underline" />
      <Field name="VerticalAlignment" type="esriFieldTypeInteger" length="0" precision="0" scale="0" nullable="true" required="false" editable="true" alias="VerticalAlignment" />
      <Field name="HorizontalAlignment" type="esriFieldTypeInteger" length="0" precision="0" scale="0" nullable="true" required="false" editable="true" alias="HorizontalAlignment" />
      <Field name="FontSize" type="esriFieldTypeDouble" length="0" precision="0" scale="0" nullable="true" required="false" editable="true" alias="FontSize" />
      <Field name="XOffset" type="esriFieldTypeDouble" length="0" precision="0" scale="0" nullable="true" required="false" editable="true" alias="XOffset" />
      <Field name="YOffset" type="esriFieldTypeDouble" length="0" precision="0" scale="0" nullable="true" required="false" editable="true" alias="YOffset" />
      <Field name="Angle" type="esriFieldTypeDouble" length="0" precision="0" scale="0" nullable="true" required="false" editable="true" alias="Angle" />
      <Field name="TextString" type="esriFieldTypeString" length="50" precision="0" scale="0" nullable="true" required="false" editable="true" alias="TextString" />
      <Field name="FontName" type="esriFieldTypeString" length="50" precision="0" scale="0" nullable="true" required="false" editable="true" alias="FontName" />
    </Class>
  </Classes>
  <RelationshipClasses>
    <RelationshipClass name="SoundingsPAnno_SoundingsP" id="8" origin="SoundingsP" destination="SoundingsPAnno" cardinality="esriRelCardinalityOneToMany" notification="esriRelNotificationForward" composite="true" attributed="false" forward="Annotation" backward="Feature" originPrimaryKey="OBJECTID" destinationPrimaryKey="" originForeignKey="FeatureID" destinationForeignKey="" />
  </RelationshipClasses>
  <Versions>
    <Version name="DEFAULT" access="0" created="2026-12-14T04:37:15.9134460+00:00" modified="2026-12-14T04:37:16.1428050+00:00">
      <Rows class="Navaids">
        <R OBJECTID="1" SHAPE="POINT - 8.5 47.5 NaN NaN 0 @SR;GCS;4326;NaN;NaN;NaN;NaN;NaN;NaN;-100000;900719825474.09912;0.0001;0.001;-100000;900719825474.09912;0.0001;0.001;GEOGCS[&quot;GCS_WGS_1984&quot;,DATUM[&quot;D_WGS_1984&quot;,SPHEROID[&quot;WGS_1984&quot;,6378137,298.257223563]],PRIMEM[&quot;Greenwich&quot;,0.0],UNIT[&quot;Degree&quot;,0.017453292519943295]]" IDENT="ZUE" MAPID="7" />
      </Rows>
      <Rows class="Grids" />
      <Rows class="PL_DataModel">
        <R OBJECTID="1" NAME="ZALTELIO" />
      </Rows>
      <Rows class="PL_DataModelVersion">
        <R OBJECTID="1" MODELID="1" MAJOR="10" MINOR="2" EDITION="1" REVISION="0" />
      </Rows>
      <Rows class="PD_DataModelVersion">
        <R OBJECTID="1" MODELVERSIONID="1" />
      </Rows>
      <Rows class="SoundingsP">
        <R OBJECTID="1" SHAPE="POINT - 8.6 47.4 NaN NaN 0 @SR;GCS;4326;NaN;NaN;NaN;NaN;NaN;NaN;-100000;900719825474.09912;0.0001;0.001;-100000;900719825474.09912;0.0001;0.001;GEOGCS[&quot;GCS_WGS_1984&quot;,DATUM[&quot;D_WGS_1984&quot;,SPHEROID[&quot;WGS_1984&quot;,6378137,298.257223563]],PRIMEM[&quot;Greenwich&quot;,0.0],UNIT[&quot;Degree&quot;,0.017453292519943295]]" RuleID="1" />
      </Rows>
      <Rows class="SoundingsPAnno">
        <R OBJECTID="1" SHAPE="POLYGON - 1 4 LINE 3.8200000000000003 43.42 NaN NaN 0 3.8200000000000003 51.42 NaN NaN 0 LINE 3.8200000000000003 51.42 NaN NaN 0 13.419999999999998 51.42 NaN NaN 0 LINE 13.419999999999998 51.42 NaN NaN 0 13.419999999999998 43.42 NaN NaN 0 LINE 13.419999999999998 43.42 NaN NaN 0 3.8200000000000003 43.42 NaN NaN 0 @SR;GCS;4326;NaN;NaN;NaN;NaN;NaN;NaN;-100000;900719825474.09912;0.0001;0.001;-100000;900719825474.09912;0.0001;0.001;GEOGCS[&quot;GCS_WGS_1984&quot;,DATUM[&quot;D_WGS_1984&quot;,SPHEROID[&quot;WGS_1984&quot;,6378137,298.257223563]],PRIMEM[&quot;Greenwich&quot;,0.0],UNIT[&quot;Degree&quot;,0.017453292519943295]]" FeatureID="1" Bold="0" Italic="0" Underline="0" VerticalAlignment="1" HorizontalAlignment="1" FontSize="8" XOffset="0" YOffset="0" Angle="0" TextString="12" FontName="Arial" />
      </Rows>
    </Version>
  </Versions>
</GdbStore>