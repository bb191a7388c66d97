<?xml version="1.0" encoding="utf-8"?>
<!--
  Turns a provisioning file (cpm-provision.xsd) into the SPML batch that the provisioning service
  takes (PreviewProvisioningPage, ServiceRunningPage). The root's children are the requests, in
  no namespace, each with a requestID; every request carries the authentication token:
    add               addRequest     containerID = user, data/ctxs:credential (application, name, fields)
    modify            modifyRequest  psoID = credential id holding containerID = user, modification/ctxs:credential
    delete            deleteRequest  psoID = credential id holding containerID = user
    remove            deleteRequest  psoID = user (no containerID: the user's data as a whole)
    reset             resetRequest   reset:psoID = user
    list-credentials  lookupRequest  psoID = user
  The ctxs elements are written in the import namespace; PreviewProvisioningPage rewrites it to the
  provision namespace afterwards.
-->
<xsl:stylesheet version="1.0"
                xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
                xmlns:ctxs="http://provision.example/Provision/Import"
                xmlns:reset="http://provision.example/Provision/reset"
                exclude-result-prefixes="ctxs reset">
  <xsl:output method="xml" indent="no" encoding="utf-8" />

  <xsl:param name="authToken" />

  <xsl:template match="/ctxs:provision">
    <batchRequest processing="sequential" onError="resume">
      <xsl:apply-templates select="ctxs:user/*" />
    </batchRequest>
  </xsl:template>

  <xsl:template match="ctxs:add">
    <addRequest requestID="{generate-id()}">
      <containerID ID="{../@fqdn}" />
      <data>
        <ctxs:credential>
          <xsl:copy-of select="ctxs:application" />
          <xsl:choose>
            <xsl:when test="ctxs:name">
              <xsl:copy-of select="ctxs:name" />
            </xsl:when>
            <xsl:when test="ctxs:application/@name">
              <ctxs:name><xsl:value-of select="ctxs:application/@name" /></ctxs:name>
            </xsl:when>
          </xsl:choose>
          <xsl:copy-of select="ctxs:userID | ctxs:password | ctxs:custom-field" />
        </ctxs:credential>
      </data>
      <xsl:call-template name="token" />
    </addRequest>
  </xsl:template>

  <xsl:template match="ctxs:modify">
    <modifyRequest requestID="{generate-id()}">
      <psoID ID="{ctxs:id}">
        <containerID ID="{../@fqdn}" />
      </psoID>
      <modification modificationMode="replace">
        <ctxs:credential>
          <xsl:copy-of select="ctxs:userID | ctxs:password | ctxs:custom-field" />
        </ctxs:credential>
      </modification>
      <xsl:call-template name="token" />
    </modifyRequest>
  </xsl:template>

  <xsl:template match="ctxs:delete">
    <deleteRequest requestID="{generate-id()}">
      <psoID ID="{ctxs:id}">
        <containerID ID="{../@fqdn}" />
      </psoID>
      <xsl:call-template name="token" />
    </deleteRequest>
  </xsl:template>

  <xsl:template match="ctxs:remove">
    <deleteRequest requestID="{generate-id()}">
      <psoID ID="{../@fqdn}" />
      <xsl:call-template name="token" />
    </deleteRequest>
  </xsl:template>

  <xsl:template match="ctxs:reset">
    <resetRequest requestID="{generate-id()}">
      <reset:psoID ID="{../@fqdn}" />
      <xsl:call-template name="token" />
    </resetRequest>
  </xsl:template>

  <xsl:template match="ctxs:list-credentials">
    <lookupRequest requestID="{generate-id()}" returnData="data">
      <psoID ID="{../@fqdn}" />
      <xsl:call-template name="token" />
    </lookupRequest>
  </xsl:template>

  <xsl:template name="token">
    <ctxs:authentication-token><xsl:value-of select="$authToken" /></ctxs:authentication-token>
  </xsl:template>
</xsl:stylesheet>
