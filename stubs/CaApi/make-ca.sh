#!/bin/sh
# Makes the CA stand-in's own certificates (already committed; run again only to replace them).
# The DormeNix* CAs, and stand-ins for the third-party CAs that cannot be had here, are signed by
# a stand-in root under the AddTrustExternalCARoot name. The stand-in server (stubs/CaApi) signs
# SSL orders with DormeNixDVCA_2 and code/document signing orders with DormeNixObjectCA_2; their
# keys are in ca/. The app bundles the certificates (LanneVex/src/Resources/Certificates);
# the three real roots come from Debian's ca-certificates.
set -e
cd "$(dirname "$0")"
out=../../LanneVex/src/Resources/Certificates
mozilla=/usr/share/ca-certificates/mozilla
ext=$(mktemp)
printf 'basicConstraints=critical,CA:true\nkeyUsage=critical,keyCertSign,cRLSign\nsubjectKeyIdentifier=hash\nauthorityKeyIdentifier=keyid\n' > "$ext"
openssl req -x509 -newkey rsa:2048 -nodes -keyout ca/root.key -subj "/C=SE/O=AddTrust AB (stand-in)/CN=AddTrust External CA Root (stand-in)" -days 7300 -sha256 -out ca/root.crt
openssl x509 -in ca/root.crt -outform DER -out $out/AddTrustExternalCARoot.cer
for pair in "DormeNixAddTrustSSLCA:DormeNix AddTrust SSL CA" "DormeNixClientAuthenticationandEmailCA_1:DormeNix Client Authentication and Email CA" \
  "DormeNixClientAuthenticationandEmailCA_2:DormeNix Client Authentication and Email CA 2" "DormeNixDVCA_1:DormeNix DV CA" "DormeNixDVCA_2:DormeNix DV CA 2" \
  "DormeNixFreeSSLCA:DormeNix Free SSL CA" "DormeNixHighAssuranceCA:DormeNix High Assurance CA" "DormeNixHighAssuranceCA_2:DormeNix High Assurance CA 2" \
  "DormeNixObjectCA_1:DormeNix Object CA" "DormeNixObjectCA_2:DormeNix Object CA 2" "DormeNixPremiumEVCA:DormeNix Premium EV CA" \
  "DormeNixPremiumEVCA_2:DormeNix Premium EV CA 2" "SSL_COM_RSA_SSL_SUBCA:SSL.com RSA SSL subCA (stand-in)" \
  "COMODOExtendedValidationSecureServerCA:COMODO Extended Validation Secure Server CA (stand-in)" "EssentialSSLCA_2:EssentialSSL CA 2 (stand-in)" \
  "USERTrustRSAAddTrustCA:USERTrust RSA Certification Authority (AddTrust cross, stand-in)"; do
  name=${pair%%:*}; cn=${pair#*:}
  openssl req -newkey rsa:2048 -nodes -keyout ca/$name.key -subj "/C=US/O=DormeNix/CN=$cn" -out ca/$name.csr
  openssl x509 -req -in ca/$name.csr -CA ca/root.crt -CAkey ca/root.key -set_serial 0x$(openssl rand -hex 8) -days 7000 -sha256 -extfile "$ext" -out ca/$name.crt
  openssl x509 -in ca/$name.crt -outform DER -out $out/$name.cer
  rm ca/$name.csr
  case $name in DormeNixDVCA_2|DormeNixObjectCA_2) ;; *) rm ca/$name.key ca/$name.crt ;; esac
done
openssl x509 -in $mozilla/SSL.com_Root_Certification_Authority_RSA.crt -outform DER -out $out/SSL_COM_ROOT_CERTIFICATION_AUTHORITY_RSA.cer
openssl x509 -in $mozilla/Certum_Trusted_Network_CA.crt -outform DER -out $out/CERTUM_TRUSTED_NETWORK_CA.cer
openssl x509 -in $mozilla/USERTrust_RSA_Certification_Authority.crt -outform DER -out $out/USERTrustRSACertificationAuthority.cer
rm "$ext"
