# Stand-in for the Windows domain that SQL Server's Windows login (Trusted_Connection) relies on:
# a Kerberos realm of its own, made afresh in the folder $1 from Debian's krb5-kdc, krb5-admin-server
# and krb5-user. It holds a principal for the user the program runs as, with a ticket from kinit, and
# one for the service MSSQLSvc/localhost, whose keytab the TDS stand-in reads.
# Sourced by stubs/standins.sh; exports KRB5_CONFIG, KRB5CCNAME and KRB5_KTNAME, and sets kdc_pid.
realm_dir=$1
realm=EXPORTLOG.LOCAL
kdc_port=${EXPORTLOG_KDC_PORT:-18888}
mkdir -p "$realm_dir"

cat > "$realm_dir/krb5.conf" <<CONF
[libdefaults]
    default_realm = $realm
    dns_lookup_kdc = false
    dns_lookup_realm = false
    dns_canonicalize_hostname = false
    rdns = false
[realms]
    $realm = {
        kdc = 127.0.0.1:$kdc_port
    }
[domain_realm]
    localhost = $realm
CONF

cat > "$realm_dir/kdc.conf" <<CONF
[kdcdefaults]
    kdc_ports = $kdc_port
    kdc_tcp_ports = $kdc_port
[realms]
    $realm = {
        database_name = $realm_dir/principal
        key_stash_file = $realm_dir/stash
        acl_file = $realm_dir/kadm5.acl
    }
CONF
: > "$realm_dir/kadm5.acl"

export KRB5_CONFIG="$realm_dir/krb5.conf"
export KRB5_KDC_PROFILE="$realm_dir/kdc.conf"
export KRB5CCNAME="FILE:$realm_dir/ccache"
export KRB5_KTNAME="FILE:$realm_dir/sqlserver.keytab"

realm_user=$(id -un)
realm_password=$(head -c 24 /dev/urandom | base64)
kdb5_util create -s -r "$realm" -P "$(head -c 24 /dev/urandom | base64)" >/dev/null
kadmin.local -r "$realm" -q "addprinc -pw $realm_password $realm_user" >/dev/null 2>&1
kadmin.local -r "$realm" -q "addprinc -randkey MSSQLSvc/localhost" >/dev/null 2>&1
kadmin.local -r "$realm" -q "ktadd -k $realm_dir/sqlserver.keytab MSSQLSvc/localhost" >/dev/null

krb5kdc -n -r "$realm" >/dev/null 2>&1 &
kdc_pid=$!
for _ in $(seq 50); do
    echo "$realm_password" | kinit "$realm_user" >/dev/null 2>&1 && break
    sleep 0.2
done
