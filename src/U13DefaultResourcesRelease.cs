/// <summary>
/// Holds a built-in resource catalogue as one JSON text: an OK status and a resources array of
/// thirteen items. Each item has numeric created, available and modified fields, a version, a
/// traits list, a context object and metadata. The traits name the item itself and tag it with
/// labels such as iap, buyable, consumable, non-consumable, currency, theme or theme-shop. The
/// context gives the details for the iap and buyable traits, each with a worth map keyed by the
/// item's own name. The class keeps no state, and its one method needs no setup.
/// </summary>
public static class U13DefaultResourcesRelease
{
    /// <summary>
    /// Returns the same literal on every call and parses nothing, so an edited entry is not checked
    /// here. Keep the JSON valid and the traits matched to the context: in every shown entry, an
    /// item with the iap trait has an iap context, and a buyable item has a buyable context.
    /// </summary>
    public static string GetResources()
    {
        // In the verbatim string each doubled quote becomes one quote, and the text begins with a
        // newline, so the consumer receives leading whitespace before the opening brace. For
        // example, SwapBlocks is consumable and buyable, and its buyable context maps a cost of
        // 2000 coins to a worth of 1 SwapBlocks. The four buyable themes each cost 10000 coins.
        // EmbossedTheme, Chocolate2Theme, StripesTheme, 1960sTheme, FamousPaintings1Theme and
        // RemoveAds have only an iap context. PlainTheme and coins have empty contexts, and coins
        // is the only currency item and the only key used in cost maps.
        return @"
{
  ""status"": ""OK"",
  ""resources"": [
    {
      ""created"": 1498810327,
      ""available"": 1492732800,
      ""modified"": 1498810327,
      ""name"": ""Chocolate1Theme"",
      ""version"": 702,
      ""traits"": [
        ""Chocolate1Theme"",
        ""iap"",
        ""buyable"",
        ""theme-shop"",
        ""non-consumable"",
        ""theme""
      ],
      ""context"": {
        ""iap"": {
          ""iap_id"": ""com.fendenor.unlucky13.chocolate1"",
          ""worth"": {
            ""Chocolate1Theme"": 1
          }
        },
        ""buyable"": {
          ""cost"": {
            ""coins"": 10000
          },
          ""worth"": {
            ""Chocolate1Theme"": 1
          }
        }
      },
      ""metadata"": {
        ""min_app_version"": ""0.3.9""
      }
    },
    {
      ""created"": 1498810312,
      ""available"": 1492732800,
      ""modified"": 1498810312,
      ""name"": ""SwapBlocks"",
      ""version"": 696,
      ""traits"": [
        ""SwapBlocks"",
        ""consumable"",
        ""buyable"",
        ""iap""
      ],
      ""context"": {
        ""iap"": {
          ""iap_id"": ""com.fendenor.unlucky13.swapblocks"",
          ""worth"": {
            ""SwapBlocks"": 1
          }
        },
        ""buyable"": {
          ""cost"": {
            ""coins"": 2000
          },
          ""worth"": {
            ""SwapBlocks"": 1
          }
        }
      },
      ""metadata"": {
        ""min_app_version"": ""0.3.9""
      }
    },
    {
      ""created"": 1498810330,
      ""available"": 1492732800,
      ""modified"": 1498810330,
      ""name"": ""EmbossedTheme"",
      ""version"": 703,
      ""traits"": [
        ""theme"",
        ""EmbossedTheme"",
        ""theme-shop"",
        ""non-consumable"",
        ""iap""
      ],
      ""context"": {
        ""iap"": {
          ""iap_id"": ""com.fendenor.unlucky13.embossed"",
          ""worth"": {
            ""EmbossedTheme"": 1
          }
        }
      },
      ""metadata"": {
        ""min_app_version"": ""0.3.9""
      }
    },
    {
      ""created"": 1498809971,
      ""available"": 1492732800,
      ""modified"": 1498809971,
      ""name"": ""PlainTheme"",
      ""version"": 693,
      ""traits"": [
        ""theme-shop"",
        ""PlainTheme"",
        ""theme"",
        ""non-consumable""
      ],
      ""context"": {},
      ""metadata"": {
        ""min_app_version"": ""0.3.9""
      }
    },
    {
      ""created"": 1498809969,
      ""available"": 1492732800,
      ""modified"": 1498809969,
      ""name"": ""coins"",
      ""version"": 692,
      ""traits"": [
        ""coins"",
        ""consumable"",
        ""currency""
      ],
      ""context"": {},
      ""metadata"": {
        ""min_app_version"": ""0.3.9""
      }
    },
    {
      ""created"": 1498810316,
      ""available"": 1492732800,
      ""modified"": 1498810316,
      ""name"": ""Chocolate2Theme"",
      ""version"": 698,
      ""traits"": [
        ""iap"",
        ""non-consumable"",
        ""theme-shop"",
        ""Chocolate2Theme"",
        ""theme""
      ],
      ""context"": {
        ""iap"": {
          ""iap_id"": ""com.fendenor.unlucky13.chocolate2"",
          ""worth"": {
            ""Chocolate2Theme"": 1
          }
        }
      },
      ""metadata"": {
        ""min_app_version"": ""0.3.9""
      }
    },
    {
      ""created"": 1498810319,
      ""available"": 1492732800,
      ""modified"": 1498810319,
      ""name"": ""FamousPaintings2Theme"",
      ""version"": 699,
      ""traits"": [
        ""iap"",
        ""theme"",
        ""non-consumable"",
        ""theme-shop"",
        ""buyable"",
        ""FamousPaintings2Theme""
      ],
      ""context"": {
        ""iap"": {
          ""iap_id"": ""com.fendenor.unlucky13.famouspaintings2"",
          ""worth"": {
            ""FamousPaintings2Theme"": 1
          }
        },
        ""buyable"": {
          ""cost"": {
            ""coins"": 10000
          },
          ""worth"": {
            ""FamousPaintings2Theme"": 1
          }
        }
      },
      ""metadata"": {
        ""min_app_version"": ""0.3.9""
      }
    },
    {
      ""created"": 1498810324,
      ""available"": 1492732800,
      ""modified"": 1498810324,
      ""name"": ""1950sTheme"",
      ""version"": 701,
      ""traits"": [
        ""iap"",
        ""1950sTheme"",
        ""buyable"",
        ""theme-shop"",
        ""non-consumable"",
        ""theme""
      ],
      ""context"": {
        ""iap"": {
          ""iap_id"": ""com.fendenor.unlucky13.1950s"",
          ""worth"": {
            ""1950sTheme"": 1
          }
        },
        ""buyable"": {
          ""cost"": {
            ""coins"": 10000
          },
          ""worth"": {
            ""1950sTheme"": 1
          }
        }
      },
      ""metadata"": {
        ""min_app_version"": ""0.3.9""
      }
    },
    {
      ""created"": 1498809966,
      ""available"": 1492732800,
      ""modified"": 1498809966,
      ""name"": ""StripesTheme"",
      ""version"": 691,
      ""traits"": [
        ""StripesTheme"",
        ""theme-shop"",
        ""non-consumable"",
        ""theme"",
        ""iap""
      ],
      ""context"": {
        ""iap"": {
          ""iap_id"": ""com.fendenor.unlucky13.stripes"",
          ""worth"": {
            ""StripesTheme"": 1
          }
        }
      },
      ""metadata"": {
        ""min_app_version"": ""0.3.9""
      }
    },
    {
      ""created"": 1498810322,
      ""available"": 1492732800,
      ""modified"": 1498810322,
      ""name"": ""1960sTheme"",
      ""version"": 700,
      ""traits"": [
        ""theme"",
        ""1960sTheme"",
        ""theme-shop"",
        ""non-consumable"",
        ""iap""
      ],
      ""context"": {
        ""iap"": {
          ""iap_id"": ""com.fendenor.unlucky13.1960s"",
          ""worth"": {
            ""1960sTheme"": 1
          }
        }
      },
      ""metadata"": {
        ""min_app_version"": ""0.3.9""
      }
    },
    {
      ""created"": 1498809973,
      ""available"": 1492732800,
      ""modified"": 1498809973,
      ""name"": ""FamousPaintings1Theme"",
      ""version"": 694,
      ""traits"": [
        ""theme"",
        ""iap"",
        ""non-consumable"",
        ""theme-shop"",
        ""FamousPaintings1Theme""
      ],
      ""context"": {
        ""iap"": {
          ""iap_id"": ""com.fendenor.unlucky13.famouspaintings1"",
          ""worth"": {
            ""FamousPaintings1Theme"": 1
          }
        }
      },
      ""metadata"": {
        ""min_app_version"": ""0.3.9""
      }
    },
    {
      ""created"": 1498809963,
      ""available"": 1492732800,
      ""modified"": 1498809963,
      ""name"": ""Patterned1Theme"",
      ""version"": 690,
      ""traits"": [
        ""theme-shop"",
        ""Patterned1Theme"",
        ""iap"",
        ""theme"",
        ""non-consumable"",
        ""buyable""
      ],
      ""context"": {
        ""iap"": {
          ""iap_id"": ""com.fendenor.unlucky13.patterned1"",
          ""worth"": {
            ""Patterned1Theme"": 1
          }
        },
        ""buyable"": {
          ""cost"": {
            ""coins"": 10000
          },
          ""worth"": {
            ""Patterned1Theme"": 1
          }
        }
      },
      ""metadata"": {
        ""min_app_version"": ""0.3.9""
      }
    },
    {
      ""created"": 1498810314,
      ""available"": 1492732800,
      ""modified"": 1498810314,
      ""name"": ""RemoveAds"",
      ""version"": 697,
      ""traits"": [
        ""iap"",
        ""RemoveAds"",
        ""non-consumable""
      ],
      ""context"": {
        ""iap"": {
          ""iap_id"": ""com.fendenor.unlucky13.removeads"",
          ""worth"": {
            ""RemoveAds"": 1
          }
        }
      },
      ""metadata"": {
        ""min_app_version"": ""0.3.9""
      }
    }
  ]
}";
    }
}
