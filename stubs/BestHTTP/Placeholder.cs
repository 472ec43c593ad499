// replacement placeholder
