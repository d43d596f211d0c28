/*
 * Exposes one shared APIClient for the whole process, created on first access to Instance through
 * Lazy, which initialises thread-safely by default.
 */
using System;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Grpc.Core;
using UnityEngine;

public sealed class APIClientSingleton
{
    private APIClientSingleton()
    {
    }

    private static readonly Lazy<APIClient> lazy = new Lazy<APIClient>(() => { return new APIClient("api-gateway.example", 443); });

    public static APIClient Instance { get { return lazy.Value; } }
}
