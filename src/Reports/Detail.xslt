<?xml version="1.0" encoding="utf-8"?>
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8"/>
  <xsl:template match="/Report">
    <html>
      <head><title>Detailed Report</title></head>
      <body>
        <h1>Detailed Report</h1>
        <xsl:for-each select="Baselines/Baseline">
          <h2><xsl:value-of select="Name"/></h2>
          <p><xsl:value-of select="Description"/></p>
          <p>Version <xsl:value-of select="CurrentVersion"/>, <xsl:value-of select="DateStamp"/></p>
          <table border="1">
            <tr><th>Result ID</th><th>Value</th></tr>
            <xsl:for-each select="Results/BaselineResult">
              <tr><td><xsl:value-of select="ResultID"/></td><td><xsl:value-of select="Value"/></td></tr>
            </xsl:for-each>
          </table>
        </xsl:for-each>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
