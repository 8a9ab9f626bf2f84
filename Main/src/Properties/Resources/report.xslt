<?xml version="1.0" encoding="utf-8"?>
<!-- The hardware test report as an HTML table: one row per element, with its attributes and text. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" indent="yes"/>
  <xsl:template match="/">
    <html>
      <body>
        <h1>Test report</h1>
        <table border="1">
          <xsl:for-each select="/*//*">
            <tr>
              <td><xsl:value-of select="name()"/></td>
              <td><xsl:for-each select="@*"><xsl:value-of select="."/><xsl:text> </xsl:text></xsl:for-each></td>
              <td><xsl:value-of select="text()"/></td>
            </tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
