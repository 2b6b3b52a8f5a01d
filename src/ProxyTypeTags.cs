/// <summary>
/// Tag types that carry no data; each only selects the overload of a converter for one kind of
/// proxy type (by value, enum, owner, owning array and so on).
/// </summary>
internal struct _api_proxytype_tag_arr { }
internal struct _api_proxytype_tag_astring { }
internal struct _api_proxytype_tag_elementid { }
internal struct _api_proxytype_tag_enum { }
internal struct _api_proxytype_tag_implicit { }
internal struct _api_proxytype_tag_owner { }
internal struct _api_proxytype_tag_ownerarr { }
internal struct _api_proxytype_tag_ownerarrref { }
internal struct _api_proxytype_tag_refclass { }
internal struct _api_proxytype_tag_set { }
internal struct _api_proxytype_tag_uv { }
internal struct _api_proxytype_tag_xyz { }
