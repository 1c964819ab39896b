<?xml version="1.0" encoding="utf-8"?>
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8"/>
  <xsl:template match="/Report">
    <html>
      <head><title>Summary Report</title></head>
      <body>
        <h1><img src="button.png" alt=""/> Summary Report</h1>
        <table border="1">
          <tr><th>Baseline</th><th>Grade</th><th>Description</th><th>Value</th><th>Lowest component</th><th>Its grade</th></tr>
          <xsl:for-each select="SystemGrades/SystemGradeCalculation">
            <tr>
              <td><xsl:value-of select="BaselineName"/></td>
              <td><xsl:value-of select="GradeName"/></td>
              <td><xsl:value-of select="GradeDescription"/></td>
              <td><xsl:value-of select="SystemGrade"/></td>
              <td><xsl:value-of select="ComponentWithLowestGrade"/></td>
              <td><xsl:value-of select="LowestComponentGrade"/></td>
            </tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
