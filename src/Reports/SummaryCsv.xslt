<?xml version="1.0" encoding="utf-8"?>
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="text" encoding="utf-8"/>
  <xsl:template match="/Report">
    <xsl:text>Baseline,Grade,Description,Value,Lowest component,Its grade&#10;</xsl:text>
    <xsl:for-each select="SystemGrades/SystemGradeCalculation">
      <xsl:value-of select="concat('&quot;', BaselineName, '&quot;,&quot;', GradeName, '&quot;,&quot;', GradeDescription, '&quot;,', SystemGrade, ',', ComponentWithLowestGrade, ',', LowestComponentGrade, '&#10;')"/>
    </xsl:for-each>
  </xsl:template>
</xsl:stylesheet>
